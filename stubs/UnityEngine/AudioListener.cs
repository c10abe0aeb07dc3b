// Part of the stand-in for the Unity engine: where sounds are heard from (Unity's AudioListener); nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}
}
