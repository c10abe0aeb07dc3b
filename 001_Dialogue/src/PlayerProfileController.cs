using System.Linq;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


/// <summary>
/// Controls what profiles are known and how they are stored.</summary>
public class PlayerProfileController : MonoBehaviour, IStorable
{
    #region Singleton stuff
    static PlayerProfileController instance = null;
    public static PlayerProfileController get {
        get {
            if(instance == null) { 
                // Loaded from a prefab under Resources rather than found in a scene, so this path
                // must match the asset's location.
                instance = Resources.Load("Standard/EditMode/PlayerProfileController", typeof(PlayerProfileController)) as PlayerProfileController;
                // Kept across scene loads so the profile list and current index survive level
                // changes.
                DontDestroyOnLoad(instance);
            }
            return instance;
    } }
    #endregion Singleton stuff    
    
    /// <summary>
    /// Not read anywhere in this class; storage directories use "PlayerProfile" plus the list
    /// index.
    /// </summary>
    public const string profileDirectory = "Profiles";
    List<PlayerProfile> profileList = new List<PlayerProfile>();
    /// <summary>
    /// -1 means no profile chosen; the currentProfile getter folds any out-of-range value to 0.
    /// </summary>
    int currentProfileIndex = -1;

    /// <summary>Returns the profile by index</summary>
    public PlayerProfile this[int index] {
        get { return profileList[index]; }
        set { profileList[index] = value; }
    }
    public int Count { get { return profileList.Count; } }
    
    /// <summary>
    /// Accesses/creates the currently chosen profile.
    /// Will create a user profile if the user ID is found.
    /// Will create a guest profile if no user ID is found.</summary>
    public PlayerProfile currentProfile {
        get {
            // An empty list triggers lazy creation, so reading currentProfile can add a profile
            // and start storage operations.
            if(profileList.Count == 0) {
                string id = Utilities.ReadUserId();
                // On the web player with no user ID, the stored ten-digit GUID becomes the ID when
                // it parses as a uint.
                if (Utilities.isWebPlayer && id == string.Empty) {
                    uint numericId;
                    string guid = GetGUID();
                    // A GUID starting 4 or above would overflow uint and fail to parse, leaving
                    // the ID empty and falling through to the guest profile.
                    if(uint.TryParse(guid, out numericId))
                        id = numericId.ToString() ;
                    else
                        Debug.Log("GUID is not valid: " + guid);
                    
                }
                if (id != string.Empty) {
                    AddProfile(new PlayerProfile(id));
                    SetCurrentProfile(id);
                    // Re-enters currentProfile, which is safe because the list is no longer empty.
                    Debug.Log("Using profile for user ID \"" + get.currentProfile.name+"\"");
                    LoginCurrentProfile();
                } else {
                    UseGuestProfile();
                }
            }
            // Clamps stale indices, for example after ClearProfiles, so indexing never throws
            // while the list has entries.
            if(currentProfileIndex < 0 || currentProfileIndex >= profileList.Count)
                currentProfileIndex = 0;
            return profileList[currentProfileIndex];
    }   }

    /// <summary>Sets the current profile</summary>
    public bool SetCurrentProfile(string name) {
        bool profileFound = false;
        for(int i = 0; i < profileList.Count; i++) {
            if (profileList[i].name == name) {
                currentProfileIndex = i;
                profileFound = true;
                break;
            }
        }
        // When the name is not found, the current index is left unchanged.
        return profileFound;
    }

    /// <summary>
    /// Registers an existing profile.
    /// Fails if name is already used by another profile.
    /// </summary>
    public bool AddProfile(PlayerProfile profile) {
        bool profileAdded = false;
        // Names are unique keys; a duplicate is ignored and false is returned.
        bool profileExists = ProfileExists(profile.name);
        if(!profileExists) {
            profileList.Add(profile);
            profileAdded = true;
        }
        return profileAdded;
    }

    /// <summary>
    /// Enables and creates a guest profile.
    /// </summary>
    public void UseGuestProfile() {                
        // If a profile with the default name already exists, AddProfile skips this one and the
        // existing profile becomes current.
        PlayerProfile guestProfile = new PlayerProfile(Local.STR["DefaultProfileName"], string.Empty, string.Empty, PlayerProfile.Type.GUEST);
        AddProfile(guestProfile);
        SetCurrentProfile(guestProfile.name);
        // Only file storage loads the guest profile; other storage locations start from the fresh
        // in-memory profile.
        if (Storage.location == StorageLocation.FILE)
            LoadCurrentProfile();
        Debug.Log("Using guest profile \"" + get.currentProfile.name + "\"");
    }
    
    /// <summary>Get a profile by name</summary>
    public PlayerProfile GetProfile(string name) {
        PlayerProfile profile = profileList.Find(p => p.name == name);
        if(profile != null) return profile;
        // An unknown name falls back to the current profile, which may create one, so this never
        // returns null while creation succeeds.
        return currentProfile;
    }

    /// <summary>Deletes a named profile</summary>
    public void DeleteProfile(string name) {
        int index = profileList.FindIndex(p => p.name == name);
        if (index >= 0) {
            profileList.RemoveAt(index);
            // An earlier entry shifts the current one down a slot; deleting the current one keeps
            // the index on the same slot, or the new last one; an emptied list gives -1.
            if (index < currentProfileIndex) currentProfileIndex--;
            else if (index == currentProfileIndex) currentProfileIndex = Mathf.Min(profileList.Count-1, index);
        }
    }

    /// <summary>
    /// "Forgets" about all created profiles.
    /// Doesn't actually delete storage data, as to enable login to that profile later.
    /// </summary>
    public void ClearProfiles() {
        // The current index is left as is; the currentProfile getter repairs it on next access.
        profileList.Clear();    
    }

    /// <summary>Checks whether a profile by a given name exists.</summary>
    public bool ProfileExists(string profileName) {
        return profileList.Exists(p => p.name == profileName);
    }
     
    /// <summary>Create a list of available profiles</summary>
    public string[] GetProfileNames() {
        string[] profileNames;
        if (profileList != null) {
            profileNames = new string[profileList.Count];
            if (profileNames.Length > 0) {
                for (int i = 0; i < profileNames.Length; i++) {
                    // Goes through the singleton, not profileList, so this assumes the method is
                    // called on that instance.
                    profileNames[i] = get[i].name;
                }
                //sort the list alfabetically
                System.Array.Sort(profileNames);
            }
        }  else {
            profileNames = new string[0];
        }
        return profileNames;
    }

    const int GUIDlength = 10;

    /// <summary>
    /// Generates and ID if no such exist,
    /// but always returns the ID generated.
    /// </summary>
    public string GetGUID() {
        // A stored value of any other length is regenerated, so a ten-character value is never
        // replaced.
        if (!PlayerPrefs.HasKey("GUID") || PlayerPrefs.GetString("GUID").Length != PlayerProfileController.GUIDlength){
            string guid = string.Empty;
            for(int i = 0; i < PlayerProfileController.GUIDlength; i++) {
                // First digit is 0 to 3, keeping the ten-digit number below uint.MaxValue
                // (4294967295) so it parses.
                int j = UnityEngine.Random.Range(0,i==0 ? 4 : 10);
                // The fourth digit is never 0.
                if(i == 3 && j == 0) j = 1;
                guid += j.ToString();
            }
            PlayerPrefs.SetString("GUID", guid);
        }
        return PlayerPrefs.GetString("GUID");
    }

    /// <summary>Login to the current profile (attempt to create it)</summary>
    void LoginCurrentProfile() {
        // Status windows are hidden for the chain and shown again when each step completes.
        Storage.showStatusWindows = false;
        ExecuteOperation(new StorageOperation.ProfileIsUnique(currentProfile.name));
    }
    void ExecuteOperation(StorageOperation.Operation o) {
        Storage.Execute(o, OnOperationExecuted);
    }
    /// <summary>
    /// Online chain: a unique name leads to create, then save; an existing name leads to savegame
    /// names, then infos, then profile load.
    /// </summary>
    void OnOperationExecuted(StorageOperation.Operation o) {
        Storage.showStatusWindows = true;
        if (o.success) {
            if (o is StorageOperation.ProfileIsUnique)
                ExecuteOperation(new StorageOperation.CreateProfile(currentProfile));
            else if (o is StorageOperation.CreateProfile)
                ExecuteOperation(new StorageOperation.SaveProfile(currentProfile));
            else if (o is StorageOperation.GetSavegameNames)
                ExecuteOperation(new StorageOperation.GetSavegameInfos(currentProfile));
            else if (o is StorageOperation.GetSavegameInfos) {
                ExecuteOperation(new StorageOperation.LoadProfile(currentProfile));
            }
                
        } else {
            // Failure of the uniqueness check means the profile already exists remotely, so its
            // data is fetched instead.
            if (o is StorageOperation.ProfileIsUnique)
                ExecuteOperation(new StorageOperation.GetSavegameNames(currentProfile));
        }
    }

    /// <summary>Load the current profile</summary>
    void LoadCurrentProfile() {        
        Storage.showStatusWindows = false;
        ExecuteFileOperation(new StorageOperation.LoadProfile(currentProfile));
    }

    void ExecuteFileOperation(StorageOperation.Operation o) {
        Storage.Execute(o, OnFileOperationExecuted);
    }
    /// <summary>
    /// File chain: load, then savegame names, then infos; a failed load creates and saves the
    /// profile instead.
    /// </summary>
    void OnFileOperationExecuted(StorageOperation.Operation o) {    
        Storage.showStatusWindows = true;
        if (o.success) {
            if (o is StorageOperation.LoadProfile)
                ExecuteFileOperation(new StorageOperation.GetSavegameNames(currentProfile));
            else if (o is StorageOperation.GetSavegameNames)
                ExecuteFileOperation(new StorageOperation.GetSavegameInfos(currentProfile));
            else if (o is StorageOperation.GetSavegameInfos) {
            }
        } else {
            if (o is StorageOperation.LoadProfile)
                ExecuteFileOperation(new StorageOperation.CreateProfile(currentProfile));
            else if (o is StorageOperation.CreateProfile)
                ExecuteFileOperation(new StorageOperation.SaveProfile(currentProfile));
        }
    }

    #region Storage Stuff
    /// <summary>The ID for storing the profile controller</summary>
    public string storageID { get { return "PlayerProfileController"; } }

    /// <summary>The data to store when saving</summary>
    public Hashtable storageData {
        get {
            Hashtable ht = new Hashtable();
            for(int i = 0; i < profileList.Count; i++){
                // Each profile is saved into its own directory named after its list index, so
                // reordering the list changes which directory belongs to which profile.
                Storage.directory = "PlayerProfile"+i;
                Storage.Save(profileList[i]);
            }
            // Only the index is returned in the table; the profiles themselves are written by the
            // Storage.Save calls above.
            ht["currentProfileIndex"] = currentProfileIndex;

            return ht;
            
        }
        set {

            profileList = new List<PlayerProfile>();

            int indexer = 0; bool exists;
            // Probes PlayerProfile0, PlayerProfile1 and so on until a load fails; a gap stops the
            // scan and later directories are ignored.
            do{
                ChangeStorageDirectory(indexer);
                PlayerProfile profile = new PlayerProfile();
                exists = Storage.Load(profile);
                if (exists) {
                    profileList.Add(profile);
                    indexer++; 
                }
            }
            while(exists);
            if(profileList.Count > 0){
                // The loaded index is clamped into range; with 3 profiles a stored 5 becomes 2.
                currentProfileIndex = (int)value["currentProfileIndex"];
                if (currentProfileIndex >= profileList.Count) currentProfileIndex = profileList.Count-1;
                else if (currentProfileIndex < 0) currentProfileIndex = 0;

                // Leaves Storage.directory pointing at the current profile's data.
                ChangeStorageDirectory(currentProfileIndex);
            } else {
                currentProfileIndex = -1;
            }
        }
    }
    /// <summary>The data to store when saving</summary>
    public Hashtable storageDataDefaults {
        // -1 is the "no profile chosen" value for a first load.
        get {
            Hashtable ht = new Hashtable();
            ht["currentProfileIndex"] = -1;
            return ht;
        }
    }
    
    /// <summary>
    /// Sets the storage directory to match the given profile index.
    /// </summary>
    void ChangeStorageDirectory(int profileIndex)
    {
        Debug.Log("Note to self: Reconsider this method");
        if (profileIndex >= 0) {
          Storage.directory = "PlayerProfile" + profileIndex;
        }
        else
        {
            Debug.LogWarning(string.Format("Unable to change storage directory because the profile index is negative ({0})", profileIndex));
        }
    }



    #endregion Storage Stuff
}
