// Part of the stand-in for the Unity engine: the GUI event being processed (Unity's Event).
namespace UnityEngine
{
	public class Event
	{
		/// <summary>Repaint, except in a pass that delivers a click from the host (MouseUp, then Used once a control takes it).</summary>
		public static Event current = new Event();

		public EventType type = EventType.Repaint;
		/// <summary>The movement of a ScrollWheel event (the host sends none).</summary>
		public Vector2 delta;

		/// <summary>The mouse in GUI coordinates (origin top left).</summary>
		public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		public void Use() { type = EventType.Used; }
	}
}
