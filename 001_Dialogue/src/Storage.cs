/*
 * Provides a static front end that chooses a storage engine, forwards operations to it, and packs
 * several storable objects into one text buffer. The engine is created on demand by resolving the
 * location, which instantiates a prefab kept across scene loads. Save prepends a ###-tagged
 * section per object to data. Load finds a section by the same tag, restores the object from it
 * and removes the section from data.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Storage controller.
/// Attach this script to your scene gameObject to save and load
/// </summary>

public class Storage : MonoBehaviour {
	// private constants

	private const string HEADER_SEPARATOR = "###";

	// static public member vars

	static public string data = string.Empty;
	/// <summary>
	/// When false, busy windows are not drawn and failures skip the error window, so callbacks run
	/// without waiting for the user.
	/// </summary>
	static public bool showStatusWindows = true;

	// static private member vars

	static private StorageLocation _location;
	static private StorageEngine _engine;
	static private string _directory = string.Empty;

	// static public methods

	static public StorageLocation location {
		get {
			// Assigning through the setter resolves AUTO_DETECT to DATABASE in the web player and
			// to FILE otherwise.
			if (_location == StorageLocation.AUTO_DETECT) location = _location;
			return _location;
		}
		set {
			if (value == StorageLocation.AUTO_DETECT) {
				if (Utilities.isWebPlayer) value = StorageLocation.DATABASE;
				else value = StorageLocation.FILE;
				Debug.Log("Storage engine: " + value + " (auto-detect)");
			}
			else {
				Debug.Log("Storage engine: "+ value);
			}
			// The engine is replaced only when the resolved location changes; setting the same
			// location again keeps the existing engine.
			if (_location != value) {
				_location = value;
				if (_engine != null) Destroy(_engine.gameObject);
				switch (value) {
					case StorageLocation.FILE: _engine = Instantiate(Resources.Load("Standard/Instantiated/FileStorageEngine", typeof(FileStorageEngine))) as FileStorageEngine; break;
					case StorageLocation.DATABASE: _engine = Instantiate(Resources.Load("Standard/Instantiated/DatabaseStorageEngine", typeof(DatabaseStorageEngine))) as DatabaseStorageEngine; break;
					default: Debug.LogError("No storage engine exists for  " + value); break;
				}
				DontDestroyOnLoad(_engine);
			}
		}
	}

	static public GameObject engineGameObject {
		get { return (engine.gameObject); }
	}

	static private StorageEngine engine {
		get {
			// When there is no engine yet, first access runs auto-detection through the location
			// setter.
			if (_engine == null) {
				location = StorageLocation.AUTO_DETECT;
			}
			return (_engine);
		}
	}

	static public string directory {
		get { return (_directory); }
		set {
			// always end directory name with a separator
			if (value.Length > 0 && value[value.Length - 1] != '/') {
				// For example, Profiles/Ann becomes Profiles/Ann/, while an empty value stays
				// empty.
				value += '/';
			}
			_directory = value;
		}
	}

	static public void Execute(StorageOperation.Operation o, StorageEngine.ExecuteCallback callback) {
		if (o != null) {
			Debug.Log("Executing storage operation: " + o.GetType().ToString());
			engine.Execute(o, callback);
		}
		else {
			Debug.LogError("Unable to execute because the storage operation is null");
		}
	}


	static public bool Save(IStorable storable) {
		bool result;
		// For example, directory Profiles/Ann/ with storageID Settings gives the tag
		// ###Profiles/Ann/Settings.xml###.
		string headerID = directory + storable.storageID + ".xml";
		string header = MakeXmlFileHeader(headerID);
		try {
			data = header + Store.Freeze(storable.storageData) + data;
			result = true;
		}
		catch (System.Exception e) {
			result = false;
			Debug.Log("Save failed: " + headerID + "\n" + e);
		}
		return result;
	}

	static public bool Load(IStorable storable) {
		bool result;
		string headerID = directory + storable.storageID + ".xml";
		string header = MakeXmlFileHeader(headerID);
		try {
			int divider = data.IndexOf(header);
			if (divider > -1) {
				int startPos = divider + header.Length;
				// A section ends at the next ### or at the end of data, so frozen text must not
				// contain ###. For example, ###a.xml###X###b.xml###Y loads X for a.xml and leaves
				// ###b.xml###Y.
				int endPos = data.IndexOf(HEADER_SEPARATOR, startPos);
				if (endPos == -1) endPos = data.Length;
				string substring = data.Substring(startPos, endPos - startPos);
				storable.storageData = Store.Thaw(substring) as Hashtable;
				result = true;
				// Removing the consumed section means a tag loads once; a second Load for it fails
				// unless that tag was saved twice.
				data = data.Substring(0, divider) + data.Substring(endPos, data.Length - endPos);
			}
			else {
				result = false;
				Debug.Log("Load failed: Unable to find header \"" + header + "\" in data:\n" + data);
			}
		}
		catch (System.Exception e) {
			result = false;
			Debug.Log("Load failed: " + headerID + "\n" + e);
		}
		return result;
	}

	// Private methods


	static private string MakeXmlFileHeader(string id) {
		return HEADER_SEPARATOR + id + HEADER_SEPARATOR;
	}
}
