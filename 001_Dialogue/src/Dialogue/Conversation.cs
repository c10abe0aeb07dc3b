/*
 * Context that script commands run against. It keeps the agent and routes variable access and
 * signals to global controllers. Variables are stored in InfoController rather than here, so every
 * Conversation reads the same values.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

namespace Dialogue {
	public class Conversation
	{
		public enum Type {
			TREE,
			TOPIC
		}
		
		public ConversationAgent agent = null;
	
		public Conversation(ConversationAgent agent)
		{
			this.agent = agent;
		}
		
		public void PlayAnimation(string name) {
			Debug.LogWarning("ANIMATION is not currently implemented");
		}
		
		public void PlayEmotion(string name) {
			Debug.LogWarning("EMOTION is not currently implemented");
		}
		
		public void SendSignal(string signal) {
			GameController.get.SendSignal(signal);
		}
		
		public string GetVariables(){
			StringBuilder vars = new StringBuilder();
			foreach (DictionaryEntry item in InfoController.get.variablesCopy) {
				vars.Append(item.Key.ToString())
					.Append(": ")
					.Append(item.Value.ToString())
					.Append("\n");
			}
			
			return vars.ToString();
		}
		
		/// <summary>
		/// Each entry reads "key: value\t(type)", and sorting the whole string case-insensitively
		/// orders the entries by key first.
		/// </summary>
		public ArrayList GetSortedVariables() {
			ArrayList vars = new ArrayList();
			
			foreach (DictionaryEntry item in InfoController.get.variablesCopy) {
				vars.Add(item.Key + ": " + item.Value + "\t(" + item.Value.GetType() + ")");
			}
			
			vars.Sort(new System.Collections.CaseInsensitiveComparer());
			return vars;
		}
		
		/// <summary>
		/// Storing 3 gives 3f, so it has the same type as a float literal and P_CMP compares it
		/// numerically instead of as text.
		/// </summary>
		public void AssignVariable(string var, object value) {
			//Force ints to floats so all of them will correctly compare
			if (value is int) {
				value = (float)(int)value;
			}
			
			InfoController.get.SetVariable(var, value);
		}
		public T GetVariable<T>(string var) {
			return InfoController.get.GetVariable<T>(var);
		}
		
		public object GetVariable(string var) {
			return InfoController.get.GetVariable(var);
		}
	}
}
