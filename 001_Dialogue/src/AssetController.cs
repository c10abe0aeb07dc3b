using System.Linq;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps track of labeled assets outside Resources,
/// who might be replaced with higher priority assets.
///
/// Please Make sure assets are stored in a way that enables 
/// them to be loaded using Resources.Load. This makes improved asset streaming possible. 
///
/// IMPORTANT:
/// Overriding assets should be accessed through the GetXXXByName functions,
/// The use of Resources.Load is discouraged.
/// </summary>
public class AssetController : MonoBehaviour
{
    #region Singleton stuff
    static AssetController instance = null;
    public static AssetController get {
        get {
            if (instance == null) {
                instance = Resources.Load("Standard/EditMode/AssetController", typeof(AssetController)) as AssetController;
                // Path lists are rescanned only in the editor, where the Assets folder exists;
                // builds rely on the serialized arrays.
                if (Application.isEditor) {
                    instance.BuildPathLists();
                }
                // Lookup tables are not serialized, so they are rebuilt on every first access.
                instance.BuildPathDictionary();
            }
            return instance;       
    }   }
    #endregion Singleton stuff    
    
    /// <summary>The paths to text assets</summary>
    [HideInInspector]
    public string[] textPaths;

    /// <summary>The paths to textures and images</summary>
    [HideInInspector]
    public string[] texturePaths;

    /// <summary>The paths to sound files</summary>
    [HideInInspector]
    public string[] audioPaths;

    #region Private members
    Dictionary<string, string> textTable;
    Dictionary<string, string> textureTable;
    Dictionary<string, string> audioTable;
    #endregion Private members

    /// <summary>
    /// Does nothing.
    /// 
    /// In the optimal case it makes Unity keep the instance in memory.
    /// </summary>
    public void Touch() {
            
    }

    /// <summary>Find the paths to the assets</summary>
    [ContextMenu("Rebuild Path Lists")]
    public void BuildPathLists() {
        
        //the paths to the asstes
        List<string> texts = new List<string>();
        // Every type scans the same folder; a file can appear in more than one list if it loads as
        // several types.
        FindPathsTo<TextAsset>(Application.dataPath + "/Resources/Shared Assets/",ref texts);
        textPaths = new string[texts.Count]; texts.CopyTo(textPaths);
        
        List<string> textures = new List<string>();
        FindPathsTo<Texture2D>(Application.dataPath + "/Resources/Shared Assets/",ref textures);
        texturePaths = new string[textures.Count]; textures.CopyTo(texturePaths);
        
        List<string> audioFx = new List<string>();
        FindPathsTo<AudioClip>(Application.dataPath + "/Resources/Shared Assets/",ref audioFx);
        audioPaths = new string[audioFx.Count]; audioFx.CopyTo(audioPaths);

        BuildPathDictionary();
    }

    /// <summary>
    /// Uses searches the folder for files to access.
    /// 
    /// This uses resources.load to actually test whether
    /// the path is valid.
    /// 
    /// Must be private, as it isn't designed for general use.
    /// </summary>
    void FindPathsTo<T>(string dir, ref List<string> pathList) where T : UnityEngine.Object {
        string[] files = Directory.GetFiles(dir);
        
        foreach(string s in files) {
        //LOAD USING RESOURCES:
        //So they have to be in a resource folder.
            string path = s.Replace(Application.dataPath+"/Resources/",string.Empty);
            // Windows separators are normalised so the paths work with Resources.Load and the "/"
            // searches below.
            if(Application.platform == RuntimePlatform.WindowsEditor)
                path = path.Replace("\\","/");
            // Drops the extension, which Resources.Load paths must omit.
            if(path.IndexOf(".") != -1) path = path.Substring(0,path.LastIndexOf("."));
                T asset = Resources.Load(path,typeof(T)) as T;
                if(asset) {
                    // Strips the first folder ("Shared Assets/"), which LoadAsset adds back.
                    path = path.Remove(0,path.IndexOf("/")+1);
                    if(!pathList.Contains(path))
                        pathList.Add(path);
                }
            
        }
        foreach(string d in Directory.GetDirectories(dir)) {
            FindPathsTo<T>(d,ref pathList);
        }    
    }
    
    /// <summary>
    /// Uses the string arrays to
    /// build dictionaries of where assets are found
    /// and how they are named.
    /// </summary>
    public void BuildPathDictionary() {
        textTable = GeneratePathsDictionary<TextAsset>(textPaths);
        textureTable = GeneratePathsDictionary<Texture2D>(texturePaths);
        audioTable = GeneratePathsDictionary<AudioClip>(audioPaths);
    }
    
    /// <summary>
    /// Iterates over a list of paths for a given resource type
    /// to generate a dictionary of resource paths by name</summary>
    Dictionary<string, string> GeneratePathsDictionary<T>(string[] paths) where T : UnityEngine.Object {
        
		Dictionary<string,string> table = new Dictionary<string,string>();
        
		foreach(string s in paths) {            
			// The key is the file name alone, so names must be unique across all subfolders.
			string name = s.Remove(0,s.LastIndexOf("/")+1);            
			if(name != string.Empty) {
				if(!table.ContainsKey(name)) {
					table.Add(name, s);
				} else {
                    // On a clash the first path found wins and later ones are only logged.
                    Debug.LogWarning(string.Format("The path dictionary for '{0}' already contains a resource named '{1}'.\n Please rename the resource at '{2}'", typeof(T), name, s));
				}
			} else {
				Debug.LogWarning(string.Format("Asset name was empty for {0} at {1}", typeof(T), "Shared Assets/" + s));
			}
		}
        return table;
    }    

    /// <summary>
    /// Gets an asset by a name.
    /// The name of the asset is NOT a complete path.
    /// It only includes the filename, despite what folders the file is placed in.
    /// 
    /// The Resourcs.Load function is used to actually load the files,
    /// The paths are found the first time AssetController is used.
    /// </summary>
    public TextAsset GetTextAssetByName(string name) {
        if(textTable.ContainsKey(name)) {
            return LoadAsset<TextAsset>(textTable[name]);
        }
        Debug.LogWarning(string.Format("{0} not found in text table", name));
        return null;
    }
    public bool HasTextAsset(string name) {
        return textTable.ContainsKey(name);
    }
    

    /// <summary>
    /// Gets an asset by a name.
    /// The name of the asset is NOT a complete path.
    /// It only includes the filename, despite what folders the file is placed in.
    /// 
    /// The Resourcs.Load function is used to actually load the files,
    /// The paths are found the first time AssetController is used.
    /// </summary>
    public Texture2D GetTexture2DByName(string name) {
        if(textureTable.ContainsKey(name)) {
            return LoadAsset<Texture2D>(textureTable[name]);
        }
        Debug.LogWarning(string.Format("{0} not found in texture table", name));
        return null;
    }
    public bool HasTexture2D(string name) {
        return textureTable.ContainsKey(name);
    }
    
    /// <summary>
    /// Gets an asset by a name.
    /// The name of the asset is NOT a complete path.
    /// It only includes the filename, despite what folders the file is placed in.
    /// 
    /// The Resourcs.Load function is used to actually load the files,
    /// The paths are found the first time AssetController is used.
    /// </summary>
    public AudioClip GetAudioClipByName(string name) {
        if(audioTable.ContainsKey(name)) {
            return LoadAsset<AudioClip>(audioTable[name]);
        }
        Debug.LogWarning(string.Format("{0} not found in audio table", name));
        return null;
    }
    public bool HasAudioClip(string name) {
        return audioTable.ContainsKey(name);
    }
    /// <summary>
    /// Loads resource in resources...
    /// </summary>
    T LoadAsset<T>(string path) where T : UnityEngine.Object {
        // A null or unnamed result is logged but still returned, so callers must check for null.
        T resource = Resources.Load("Shared Assets/" + path, typeof(T)) as T;
        if(resource == null || resource.name == string.Empty) {
            Debug.LogWarning(string.Format("No resource of type {0} found for path Shared Assets/{1}", typeof(T), path));
        }
        return resource;
    }

    /// <summary>For debug</summary>
    [ContextMenu("Print All Tables")]
    void PrintAllTables() {
        string s = string.Empty;
        s += "TEXT ASSETES\n";
        foreach(KeyValuePair<string,string> _ in textTable) {
            s += _.Key + "\n";
        }
        s += "TEXTURE ASSETES\n";
        foreach(KeyValuePair<string,string> _ in textureTable) {
            s += _.Key + "\n";
        }
        s += "AUDIO ASSETES\n";
        foreach(KeyValuePair<string,string> _ in audioTable) {
            s += _.Key + "\n";
        }
        Debug.Log(s);
    }
}
