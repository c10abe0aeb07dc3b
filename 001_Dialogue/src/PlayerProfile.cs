using System.Collections;

/// <summary>
/// A player's profile: name, password, e-mail and type, and the list of the player's savegames.
/// Its data lives in profileDirectory ("Profiles/name/"); the savegames in its "Savegames/" subdirectory.
/// </summary>
public partial class PlayerProfile : IStorable {
	public enum Type {
		USER,
		GUEST,
	}

	private string _name;
	private string _password;
	private string _email;
	private Type _type;
	private SavegameInfoList savegames = new SavegameInfoList(false);

	public PlayerProfile() : this(string.Empty) {}
	public PlayerProfile(string name) : this(name, string.Empty, string.Empty, Type.USER) {}
	public PlayerProfile(string name, string password, string email, Type type) {
		_name = name;
		_password = password;
		_email = email;
		_type = type;
	}

	public string name { get { return _name; } }
	public string password { get { return _password; } }
	public string email { get { return _email; } }

	public string profileDirectory {
		get { return PlayerProfileController.profileDirectory + "/" + name + "/"; }
	}

	/// <summary>The live list of this profile's savegames</summary>
	public SavegameInfoList GetSavegames() {
		return savegames;
	}

	public void RemoveSavegame(string savegameName) {
		savegames.Remove(savegameName);
	}

	#region Storage
	/// <summary>Does not depend on the data, so a blank profile finds its section</summary>
	public string storageID { get { return "PlayerProfile"; } }

	public Hashtable storageData {
		get {
			Hashtable ht = new Hashtable();
			ht["name"] = _name;
			ht["password"] = _password;
			ht["email"] = _email;
			ht["type"] = _type;
			return ht;
		}
		set {
			_name = (string)value["name"];
			_password = (string)value["password"];
			_email = (string)value["email"];
			_type = (Type)(int)value["type"];
		}
	}

	/// <summary>A new profile keeps who it is</summary>
	public Hashtable storageDataDefaults {
		get { return storageData; }
	}
	#endregion Storage
}
