// Part of the stand-in for the Unity engine: a light (Unity's Light); it keeps its colour, nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color = Color.white;
	}
}
