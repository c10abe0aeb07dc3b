/*
 * Comparison predicates: P_CMP tests a variable against a fixed float or string, and P_CMP_var
 * tests two variables. Both go through DoCompare. Setting oper maps the operator to the sign the
 * comparison must have and whether to flip the result: LE becomes GT negated and GE becomes LT
 * negated. Unknown operators log an error and act as EQ.
 */
using System;
using Dialogue;
using UnityEngine;

namespace Dialogue {
	public class P_CMP_base {
		protected int compareType;
		//True if result should be negated (NE, LE, GE)
		protected bool negate;
		
		private string m_Oper;
		protected string oper {
			get {
				return m_Oper;
			}
			set {
				m_Oper = value;
				switch (value) {
					case "EQ": 
						compareType = 0;
						negate = false;
						break;
					case "NE":
						compareType = 0;
						negate = true;
						break;
					case "LT":
						compareType = -1;
						negate = false;
						break;
					case "LE":
						compareType = 1;
						negate = true;
						break;
					case "GT":
						compareType = 1;
						negate = false;
						break;
					case "GE":
						compareType = -1;
						negate = true;
						break;
					default:
						Debug.LogError("Unknown comparison operator " + value);
						compareType = 0;
						negate = false;
						break;
				}
			}
		}
	
		protected bool DoCompare(object val1, object val2) {
			// An unset variable counts as 0f, so NE x, 0 is false for a variable that was never
			// assigned.
			if (val1 == null) { val1 = 0f; }
			if (val2 == null) { val2 = 0f; }
			int cmp;
			try {
				if (val1 == null && val2 == null) {
					cmp = 0;
				} else if (val1 == null || val2 == null) {
					return !negate;
				} else if (val1 is IComparable && val2 is IComparable && val1.GetType() == val2.GetType()) {
					// Mixed types such as float against string compare as text below, so an
					// unset variable is not EQ to a string.
					cmp = ((IComparable)val1).CompareTo(val2);
				} else {
					// Text comparison, so 10f against "9" compares "10" with "9" and finds 10
					// smaller.
					cmp = (val1.ToString()).CompareTo(val2.ToString());
				}
			} catch (ArgumentException) {
				Debug.LogError("THREW!");
				return !negate;
			}
	
			// LE with 2 against 5: the sign is -1, compareType is 1, they differ, so negate (true)
			// is returned.
			return Math.Sign(cmp) == this.compareType ? !negate : negate;
		}
	}
	
	public class P_CMP : P_CMP_base, IScriptCommand
	{
		private string varName;
		private object value;
		
		public P_CMP(string n, float v, string op)
		{
			varName = n;
			value = v;
			oper = op;
		}
		
		public P_CMP(string n, string v, string op)
		{
			varName = n;
			value = v;
			oper = op;
		}

		public bool Run(Conversation state)
		{
			return DoCompare(state.GetVariable(varName), value);
		}
		
		public override string ToString()
		{
			// A string value prints with $, as in EQ mood, $happy; floats print bare.
			return string.Format("{0} {1}, {2}\n", oper, varName, value is string ? "$" + value.ToString() : value);
		}
	}
	
	public class P_CMP_var : P_CMP_base, IScriptCommand
	{
		private string varName, varName2;
		
		public P_CMP_var(string v1, string v2, string op)
		{
			varName = v1;
			varName2 = v2;
			oper = op;
		}

		public bool Run(Conversation state)
		{
			return DoCompare(state.GetVariable(varName), state.GetVariable(varName2));
		}
		
		public override string ToString()
		{
			return string.Format("{0} {1}, {2}\n", oper, varName, varName2);
		}
	}
}
