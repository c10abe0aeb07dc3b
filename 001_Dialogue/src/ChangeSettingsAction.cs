/*
 * Applies a one-shot settings change in Init: it may toggle the mouse controller's movement flag
 * and may run one operation on a named InfoController variable, then finishes at once. The three
 * shorter constructors feed the four-argument one and leave the unused part neutral: UNCHANGED for
 * movement, or an empty variable name, which skips the variable step.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

public class ChangeSettingsAction : AgentAction {
	public ChangeSettingsAction() {}
	public ChangeSettingsAction(SettingsValue canMove) : this(canMove, VariableOperation.SET, string.Empty, string.Empty) {}
	public ChangeSettingsAction(VariableOperation operation, string variable, string value) : this(SettingsValue.UNCHANGED, operation, variable, value) {}

	/// <summary>
	/// The agent will disable/enable the MouseController canMove so the player can move/navigate the inventory.
	/// </summary>
	public SettingsValue canMove;
	public VariableOperation operation;
	public string variable = string.Empty, value = string.Empty;

	public ChangeSettingsAction(SettingsValue canMove, VariableOperation operation, string variable, string value) {
		this.canMove = canMove;
		this.operation = operation;
		this.variable = variable;
		this.value = value;
	}

	public override void Init(Agent agent) {
		base.Init(agent);

		// UNCHANGED leaves MouseController untouched; TRUE sets canMove to true and any other
		// value sets it false.
		if (canMove != SettingsValue.UNCHANGED) MouseController.get.canMove = canMove == SettingsValue.TRUE ? true : false;

		// handle variable
		if (variable != string.Empty) {
			switch(operation) {
				case VariableOperation.SET:
					InfoController.get.SetVariable(variable);
					break;
				case VariableOperation.CLEAR:
					InfoController.get.ClearVariable(variable);
					break;
				case VariableOperation.ASSIGN:
					float floatValue;
					// A value that parses as a float is stored as a float, otherwise as the raw
					// string: "3.5" gives 3.5f, while "door" stays "door".
					object value = float.TryParse(this.value, out floatValue) ? floatValue : this.value;
					InfoController.get.SetVariable(variable, value);
					break;
				case VariableOperation.MODIFY:
					// A value that does not parse, such as "abc", makes MODIFY do nothing, with no
					// warning.
					if (float.TryParse(this.value, out floatValue)) InfoController.get.ModifyVariable(variable, floatValue);
					break;
				default:
					Debug.LogWarning(string.Format("[{0}] operation not supported", operation));
					break;
			}
		}

		isDone = true;
	}
	public override string ToString() {
		return string.Format(GetType().ToString() + ": canMove {0}", canMove.ToString());
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["canMove"] = canMove;
			hs["operation"] = operation;
			hs["variable"] = variable;
			hs["value"] = value;
			return hs;
		}
		set {
			base.storageData = value;
			canMove = (SettingsValue)(int)value["canMove"];
			operation = (VariableOperation)(int)value["operation"];
			variable = (string)value["variable"];
			// Here value is the Hashtable argument, so the string field has to be reached through
			// this.
			this.value = (string)value["value"];
		}
	}


	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["canMove"] = SettingsValue.UNCHANGED;
			hs["operation"] = VariableOperation.SET;
			hs["variable"] = string.Empty;
			hs["value"] = string.Empty;
			return hs;
		}
	}
	#endregion
}

public class ChangeSettingsAction_Storage
{
	public ChangeSettingsAction_Storage ()
	{
	}
}
