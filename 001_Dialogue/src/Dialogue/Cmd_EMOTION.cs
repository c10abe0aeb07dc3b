/*
 * Four script commands in constant and variable forms. The constant forms pass their stored name
 * straight to Conversation.PlayEmotion or SendSignal. The _var forms first read the name from a
 * conversation variable and only log a warning when it is null or empty. Every Run here returns
 * true, so none of them can fail an IF; ToString writes each back as a script line.
 */
using UnityEngine;
using Dialogue;

namespace Dialogue {
	public class Cmd_EMOTION : IScriptCommand
	{
		private string emotion;
		
		public Cmd_EMOTION(string a)
		{
			emotion = a;
		}

		public bool Run(Conversation state)
		{
			state.PlayEmotion(emotion);
			
			return true;
		}

		public override string ToString()
		{
			// The $ prefix marks a literal name, so a constant prints as EMOTION $happy while a
			// variable form prints as EMOTION mood.
			return string.Format("EMOTION ${0} // EMOTION constant\n", emotion);
		}
	}

	public class Cmd_EMOTION_var : IScriptCommand
	{
		private string varName;
		
		public Cmd_EMOTION_var(string v)
		{
			varName = v;
		}

		public bool Run(Conversation state)
		{
			string anim = state.GetVariable<string>(varName);
			
			if (!string.IsNullOrEmpty(anim))
			{
				state.PlayEmotion(anim);
			}
			else
			{
				Debug.LogWarning(string.Format("No emotion name stored in variable '{0}'. Did you mean EMOTION ${0} instead?", varName));
			}
			
			return true;
		}
		
		public override string ToString()
		{
			return string.Format("EMOTION {0} // EMOTION variable\n", varName);
		}
	}

	public class Cmd_SIGNAL : IScriptCommand
	{
		private string signalName;
		
		public Cmd_SIGNAL(string e)
		{
			signalName = e;
		}

		public bool Run(Conversation state)
		{
			// Goes through Conversation.SendSignal, which forwards it to GameController.
			state.SendSignal(signalName);
			
			return true;
		}

		public override string ToString()
		{
			return string.Format("SIGNAL ${0} // SIGNAL constant\n", signalName);
		}
	}

	public class Cmd_SIGNAL_var : IScriptCommand
	{
		private string varName;
		
		public Cmd_SIGNAL_var(string v)
		{
			varName = v;
		}

		public bool Run(Conversation state)
		{
			// The variable holds the signal name itself, not a flag.
			string signal = state.GetVariable<string>(varName);
			
			if (!string.IsNullOrEmpty(signal)) {
				state.SendSignal(signal);
			} else {
				Debug.LogWarning(string.Format("No signal name stored in variable '{0}'. Did you mean SIGNAL ${0} instead?", varName));
			}
			
			return true;
		}
		
		public override string ToString()
		{
			return string.Format("SIGNAL {0} // SIGNAL variable\n", varName);
		}
	}
}
