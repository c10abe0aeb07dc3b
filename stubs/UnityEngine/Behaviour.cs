// Part of the stand-in for the Unity engine: a component that can be enabled and disabled.
namespace UnityEngine
{
	/// <summary>A component with an enabled flag; toggling it on a live object sends OnEnable/OnDisable.</summary>
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag) return;
				enabledFlag = value;
				Engine.EnabledChanged(this);
			}
		}
	}
}
