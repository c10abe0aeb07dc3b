using System;
using System.Collections;

/// <summary>
/// Name and time of a savegame. Two infos are equal when their names are; the info is stored as
/// "SavegameInfo" in the savegame's directory.
/// </summary>
public class BasicSavegameInfo {
	public string name;
	public DateTime time;

	public BasicSavegameInfo(string name, DateTime time) {
		this.name = name;
		this.time = time;
	}

	public bool Equals(BasicSavegameInfo other) {
		return other != null && other.name == name;
	}

	public string storageID {
		get { return "SavegameInfo"; }
	}

	public virtual Hashtable storageData {
		get {
			Hashtable ht = new Hashtable();
			ht["name"] = name;
			ht["time"] = time.Ticks;
			return ht;
		}
		set {
			name = (string)value["name"];
			time = new DateTime((long)value["time"]);
		}
	}

	public virtual Hashtable storageDataDefaults {
		get {
			Hashtable ht = new Hashtable();
			ht["name"] = name;
			ht["time"] = DateTime.Now.Ticks;
			return ht;
		}
	}
}
