using UnityEngine;
using System;

/// <summary>
/// Each nested class wraps one storage request; the caller fills or reads data and sets success,
/// and OnSuccess applies the result to local state.
/// </summary>
public class StorageOperation {
	public abstract class Operation {
		public       string data = string.Empty; // This is used for data that is transferred between the server and client without any modifications (note: this is because the XML library we use produces errors if there are "<" or ">" characters in the string)		
		private      bool                    _success;
		public bool success {
			get { return _success; }
			set {
				_success = value;
				// Setting success also pushes a localized status text, so every operation must
				// supply a "1" key for success and a "0" key for failure.
				status.SetStatus(_success ? ProcessState.SUCCESS : ProcessState.FAILURE, GetStatusText(_success));
			}
		}
		private      ProcessStatus           _status = new ProcessStatus(ProcessState.IDLE, string.Empty);
		public ProcessStatus status {
			get {
				return _status;
			}
		}
		public abstract void OnSuccess();
		protected abstract string GetStatusText(bool success);
	}

	/// <summary>
	/// GetProfileNames operation. This operation gets the list of available profile names from the server, for the current user.
	/// </summary>
	public class GetProfileNames : Operation {
		public GetProfileNames() {}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["GetProfileNames1"] : Local.STR["GetProfileNames0"];
		}
		public override void OnSuccess() {
			// The list is cleared even when the reply is empty, so an empty reply leaves the user
			// with no profiles.
			PlayerProfileController.get.ClearProfiles();
			if (data.Length>0) {
				// Names arrive one per line; a trailing newline would produce a profile with an
				// empty name.
				string[] splitData = data.Split('\n');
				foreach (string pn in splitData) {
					PlayerProfileController.get.AddProfile(new PlayerProfile(pn));
				}
			}
		}
	}

	/// <summary>
	/// ProfileIsUnique operation. This operation checks if a a specific profile name exists on the server, for the current user.
	/// </summary>
	public class ProfileIsUnique : Operation {
		public string profileName;
		public ProfileIsUnique(string profileName) {
			this.profileName = profileName;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["ProfileIsUnique1"] : Local.STR["ProfileIsUnique0"];
		}
		public override void OnSuccess() {
			// Do nothing, this is taken care of at the menu level (CheckProfileName) since it affects the GUI
		}
	}

	/// <summary>
	/// CreateProfile operation. This operation creates a new profile with the specified PlayerProfile.
	/// </summary>
	public class CreateProfile : Operation {
		public PlayerProfile p;
		public CreateProfile(PlayerProfile p) {
			this.p = p;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["CreateProfile1"] : Local.STR["CreateProfile0"];
		}
		public override void OnSuccess() {
			// Do nothing, there's no need to get which savegames belong to a profile at the point when you make a new profile
		}
	}

	/// <summary>
	/// ProfileLogin operation. This operation logs the player in using the specified PlayerProfile.
	/// </summary>
	public class ProfileLogin : Operation {
		public PlayerProfile p;
		public ProfileLogin(PlayerProfile p) {
			this.p = p;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["ProfileLogin1"] : Local.STR["ProfileLogin0"];
		}
		public override void OnSuccess() {
			PlayerProfileController.get.AddProfile(p);
			PlayerProfileController.get.SetCurrentProfile(p.name);
		}
	}

	/// <summary>
	/// RetrievePassword operation. This operation sends an e-mail with username and password of existing profile(s).
	/// </summary>
	public class RetrievePassword : Operation {
		public string login;
		public RetrievePassword(string login) {
			this.login = login;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["RetrievePassword1"] : Local.STR["RetrievePassword0"];
		}
		public override void OnSuccess() {
		}
	}

	/// <summary>
	/// DeleteProfile operation. This operation deletes a PlayerProfile with a specific name.
	/// </summary>
	public class DeleteProfile : Operation {
		public PlayerProfile p;
		public DeleteProfile(PlayerProfile p) {
			this.p = p;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["DeleteProfile1"] : Local.STR["DeleteProfile0"];
		}
		public override void OnSuccess() {
			PlayerProfileController.get.DeleteProfile(p.name);
		}
	}

	/// <summary>
	/// LoadProfile operation. This operation loads a PlayerProfile and logs the player in.
	/// </summary>
	public class LoadProfile : Operation {
		public PlayerProfile p;
		public LoadProfile(PlayerProfile p) {
			this.p = p;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["LoadProfile1"] : Local.STR["LoadProfile0"];
		}
		public override void OnSuccess() {
			// Directory and data must be set before Load, since Storage reads from these static
			// fields.
			Storage.directory = p.profileDirectory;
			Storage.data = data;
			Storage.Load(p); // We only load the PlayerProfile here, since the savegames are loaded separately, also, the current savegame is loaded when starting the game (In MainMenuGUI)
		}
	}

	/// <summary>
	/// SaveProfile operation. This operation saves the current profile.
	/// </summary>
	public class SaveProfile : Operation {
		public PlayerProfile p;
		public string profileData;
		public SaveProfile(PlayerProfile p) {
			this.p = p;
			// Serialization runs in the constructor, so profileData reflects the profile as it was
			// when the operation was created, not when it is sent.
			Storage.directory = p.profileDirectory; // Save everything in a subdirectory of the root based on the profilename (each profile gets its own directory)
			Storage.data      = string.Empty;
			Storage.Save(p); // We only save the PlayerProfile here, since the savegames are saved separately
			profileData      = Storage.data; // This is the content of everything that should be saved to the file in the database (also known as the "fileContent")
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["SaveProfile1"] : Local.STR["SaveProfile0"];
		}
		public override void OnSuccess() {}
	}

	/// <summary>
	/// GetSavegameNames operation. This operation gets the list of available savegame names from the server.
	/// </summary>
	public class GetSavegameNames : Operation {
		public PlayerProfile p;
		public GetSavegameNames(PlayerProfile p) {
			this.p = p;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["GetSavegameNames1"] : Local.STR["GetSavegameNames0"];
		}
		public override void OnSuccess() {
			// Unlike GetProfileNames, an empty reply leaves the existing savegame list untouched
			// instead of clearing it.
			if (data!=string.Empty) {
				string[] splitData = data.Split('\n');
				// This fills the current profile's list, not necessarily the list of p.
				SavegameInfoList sil = PlayerProfileController.get.currentProfile.GetSavegames();
				sil.Clear();
				foreach (string sn in splitData) {
					sil.Add(new SavegameInfo(sn));
				}
			}
		}
	}

	/// <summary>
	/// GetSavegameInfos operation. This operation gets the SavegameInfo for each saved game (prerequisite for displaying savegames in the Load Game menu).
	/// </summary>
	public class GetSavegameInfos : Operation {
		public PlayerProfile p;
		public GetSavegameInfos(PlayerProfile p) {
			this.p = p;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["GetSavegameInfos1"] : Local.STR["GetSavegameInfos0"];
		}
		public override void OnSuccess() {
			// All savegame infos are read from the same shared data string; only the directory
			// changes per savegame.
			Storage.data = data;
			foreach (SavegameInfo info in p.GetSavegames()) {
				Storage.directory = p.profileDirectory +"Savegames/"+ info.name;
				Storage.Load(info);
			}
			// Restores the profile directory so later operations do not run inside the last
			// savegame's folder.
			Storage.directory = p.profileDirectory;
		}
	}

	/// <summary>
	/// SaveGame operation. This operation saves the current game.
	/// </summary>
	public class SaveGame : Operation {
		public PlayerProfile p;
		public SavegameInfo  info;
		public string        infoData;
		public string        gameData;
		public SaveGame(PlayerProfile p, SavegameInfo info) {
			Debug.Log(string.Format("Saving {0}...", info.name));
			this.p        = p;
			this.info     = info;
			// Info and game are serialized separately, so Storage.data is reset before each Save
			// so that it holds only that object's content.
			Storage.directory= p.profileDirectory +"Savegames/"+ info.name;
			Storage.data     = string.Empty;
			Storage.Save(info);
			infoData = Storage.data; // This is the content of everything that should be saved to savegameinfo.xml
			Storage.directory= p.profileDirectory +"Savegames/"+ info.name;
			Storage.data     = string.Empty;
			Storage.Save(GameController.get);
			gameData = Storage.data; // This is the content of everything that should be saved to the file in the database (also known as the "fileContent")
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["SaveGame1"] : Local.STR["SaveGame0"];
		}
		public override void OnSuccess() {
			// Add this savegame info to the list of all possible savegames
			p.GetSavegames().Add(info);
		}
	}

	/// <summary>
	/// LoadGame operation. This operation loads a savegame.
	/// </summary>
	public class LoadGame : Operation {
		public PlayerProfile p;
		public string        savegameName;
		public LoadGame(PlayerProfile p, string savegameName) {
			Debug.Log(string.Format("Loading {0}...", savegameName));
			this.p            = p;
			this.savegameName = savegameName;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["LoadGame1"] : Local.STR["LoadGame0"];
		}
		public override void OnSuccess() {
			Storage.directory = p.profileDirectory +"Savegames/"+ savegameName;
			Storage.data      = data;
			Storage.Load(GameController.get);
		}
	}

	/// <summary>
	/// DeleteGame operation. This operation deletes a savegame.
	/// </summary>
	public class DeleteGame : Operation {
		public PlayerProfile p;
		public string        savegameName;
		public DeleteGame(PlayerProfile p, string savegameName) {
			Debug.Log(string.Format("Deleting {0}...", savegameName));
			this.p            = p;
			this.savegameName = savegameName;
		}
		protected override string GetStatusText(bool success) {
			return success ? Local.STR["DeleteGame1"] : Local.STR["DeleteGame0"];
		}
		public override void OnSuccess() {
			p.RemoveSavegame(savegameName);
		}
	}
}
