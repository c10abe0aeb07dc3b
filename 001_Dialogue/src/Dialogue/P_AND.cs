using Dialogue;

namespace Dialogue {
	/// <summary>
	/// Holds when both predicates hold; the second is not run when the first fails.
	/// </summary>
	public class P_AND : IScriptCommand
	{
		private IScriptCommand left, right;

		public P_AND(IScriptCommand l, IScriptCommand r)
		{
			left = l;
			right = r;
		}

		public bool Run(Conversation state)
		{
			return left.Run(state) && right.Run(state);
		}

		public override string ToString()
		{
			return string.Format("{0} AND {1}", left.ToString().TrimEnd(), right);
		}
	}
}
