/*
 * Leaves the current level for another one: Init signals that the loaded level is exiting,
 * resolves the target level name, picks an optional background texture at random and hands both to
 * LevelLoader, then finishes at once. The storage members flatten the texture name array into
 * numbered Hashtable keys and rebuild it on load.
 */
using UnityEngine;
using System.Collections;
using GameLibrary.Data;

public class LoadLevelAction : AgentAction {

	public LoadLevelAction() : this(string.Empty) { }
	public LoadLevelAction(string level) : this(level, new string[]{}) { }

	string level = string.Empty;
	string[] backgroundTextures = new string[] {};

	public LoadLevelAction(string level, string[] backgroundTextures) {
		this.level = level;
		this.backgroundTextures = backgroundTextures;
	}

	public override void Init(Agent agent) {
		base.Init(agent);

		// The signal name is built from the level that is still loaded, e.g. "s_TownExit" while
		// Town is loaded, so it must go out before LevelLoader is called.
		GameController.get.SendSignal("s_" + Application.loadedLevelName + "Exit");

		string level = this.level;
		// A leading @ marks an indirect name: "@nextLevel" loads the level whose name is held in
		// the variable nextLevel.
		if (this.level.StartsWith("@")) level = InfoController.get.GetVariable<string>(this.level.Substring(1, this.level.Length - 1));

		// picture handling
		string backgroundTextureName = backgroundTextures.Length > 0 ? backgroundTextures[Random.Range(0, backgroundTextures.Length)] : string.Empty;
		Texture2D backgroundTexture = AssetController.get.HasTexture2D(backgroundTextureName) ? AssetController.get.GetTexture2DByName(backgroundTextureName) : null;
		if (backgroundTexture) LevelLoader.get.Load(level, backgroundTexture);
		else LevelLoader.get.Load(level);

		isDone = true;
	}
	public override void Done(Agent agent) {
		base.Done(agent);
	}
	public override string ToString() {
		return string.Format(GetType().ToString() + ": Level: {0}, Using background(s): {1}", level, backgroundTextures.Length > 0);
	}


	#region IStorable members
	public override string storageID { get { return GetType().ToString(); } }
	public override Hashtable storageData {
		get {
			Hashtable hs = base.storageData;
			hs["level"] = level;
			// The length is stored because the names are keyed by index: two textures are saved as
			// backgroundTexture0 and backgroundTexture1, and the setter reads the length first to
			// rebuild the array.
			hs["backgroundTexturesLength"] = backgroundTextures.Length;
			for (int i = 0; i < backgroundTextures.Length; i++) hs["backgroundTexture" + i] = backgroundTextures[i];
			return hs;
		}
		set {
			base.storageData = value;
			level = (string)value["level"];
			int length = (int)value["backgroundTexturesLength"];
			backgroundTextures = new string[length];
			for (int i = 0; i < length; i++)	backgroundTextures[i] = (string)value["backgroundTexture" + i];
		}
	}

	public override Hashtable storageDataDefaults {
		get {
			Hashtable hs = base.storageDataDefaults;
			hs["level"] = string.Empty;
			hs["backgroundTexturesLength"] = 0;
			return hs;
		}
	}
	#endregion
}

public class LoadLevelAction_Storage
{
	public LoadLevelAction_Storage ()
	{
	}
}
