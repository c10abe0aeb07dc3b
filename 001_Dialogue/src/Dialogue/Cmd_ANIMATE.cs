using UnityEngine;
using Dialogue;

namespace Dialogue {
	/// <summary>
	/// The constant form of ANIMATE: the animation name is used as written.
	/// </summary>
	public class Cmd_ANIMATE : IScriptCommand
	{
		private string animation;

		public Cmd_ANIMATE(string a)
		{
			animation = a;
		}

		public bool Run(Conversation state)
		{
			state.PlayAnimation(animation);

			return true;
		}

		public override string ToString()
		{
			return string.Format("ANIMATE ${0} // ANIMATE constant\n", animation);
		}
	}
}
