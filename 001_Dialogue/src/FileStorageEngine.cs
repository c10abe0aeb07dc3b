/*
 * Runs storage operations against the local file system under a relative Storage/ folder, doing
 * all the work within a single frame. ExecuteOperation dispatches on the operation type to a
 * handler. The handlers read and write compressed text through WriteFile, ReadFile and
 * GetSubDirectories, which normalize directory separators and add a default extension. Each
 * handler records its outcome on the operation, and the engine then takes the operation's status
 * for the base class's wait loop. A profile is stored as Storage/ + profileDirectory +
 * Profile.data, and each savegame gets its own folder under Savegames/ holding Info.data and
 * Game.data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// File storage engine.
/// </summary>
public class FileStorageEngine : StorageEngine
{
    // Local constants

    private const string ROOT_DIRECTORY = "Storage/";


    // Protected methods

    protected override IEnumerator ExecuteOperation(StorageOperation.Operation o) {
        // Handlers run synchronously inside the try. Any exception marks the operation failed and
        // records the exception text as an ERROR status.
        bool unknownOperation = false;
        try {
            if (o is StorageOperation.GetProfileNames) GetProfileNames(o as StorageOperation.GetProfileNames);
            else if (o is StorageOperation.ProfileIsUnique) ProfileIsUnique(o as StorageOperation.ProfileIsUnique);
            else if (o is StorageOperation.LoadProfile) LoadProfile(o as StorageOperation.LoadProfile);
            else if (o is StorageOperation.SaveProfile) SaveProfile(o as StorageOperation.SaveProfile);
            else if (o is StorageOperation.DeleteProfile) DeleteProfile(o as StorageOperation.DeleteProfile);
            else if (o is StorageOperation.GetSavegameNames) GetSavegameNames(o as StorageOperation.GetSavegameNames);
            else if (o is StorageOperation.GetSavegameInfos) GetSavegameInfos(o as StorageOperation.GetSavegameInfos);
            else if (o is StorageOperation.SaveGame) SaveGame(o as StorageOperation.SaveGame);
            else if (o is StorageOperation.LoadGame) LoadGame(o as StorageOperation.LoadGame);
            else if (o is StorageOperation.DeleteGame) DeleteGame(o as StorageOperation.DeleteGame);
            else unknownOperation = true;
        }
        catch (Exception e) {
            o.success = false;
            o.status.SetStatus(ProcessState.ERROR, "Exception while executing operation " + o.GetType().ToString() + ":\n" + e.ToString());
        }
        // Known operations, including ones that threw, hand their own status to the engine for
        // DoExecute to check. Unknown ones set ERROR on the engine directly.
        if (!unknownOperation) {
            status = o.status;
        }
        else {
            Debug.LogError("Unsupported operation: " + o.GetType().ToString());
            status.SetStatus(ProcessState.ERROR, "Unsupported operation: " + o.GetType().ToString());
        }
        // Yields once so the method remains a coroutine; all work has already finished at this
        // point.
        yield return 0;
    }


    // Private methods


    // I/O


    private bool WriteFile(string directory, string filename, string data) {
        directory = GetSystemDirectory(directory);
        filename = AddFileExtension(filename);
        try {
            // Creates every missing folder on the path first, so a new savegame folder needs no
            // separate setup. Any I/O exception returns false instead of propagating.
            Directory.CreateDirectory(directory);
            using (StreamWriter stream = new StreamWriter(directory + filename)) {
                stream.Write(data);
                stream.Flush();
                stream.Close();
                return true;
            }
        }
        catch {
            return false;
        }
    }

    private bool ReadFile(string directory, string filename, out string data) {
        directory = GetSystemDirectory(directory);
        filename = AddFileExtension(filename);
        data = string.Empty;
        try {
            // A missing file returns false with data left empty. LoadProfile treats that case as a
            // new profile.
            if (File.Exists(directory + filename)) {
                using (StreamReader stream = new StreamReader(directory + filename)) {
                    data = stream.ReadToEnd();
                    stream.Close();
                    return true;
                }
            }
            else return false;
        }
        catch {
            return false;
        }
    }

    private bool GetSubDirectories(string directory, out string subDirs) {
        directory = GetSystemDirectory(directory);
        subDirs = string.Empty;
        try {
            // A missing directory is not an error: the method returns true with an empty list.
            if (Directory.Exists(directory)) {
                string[] dirs = Directory.GetDirectories(directory);
                for (int i = 0; i < dirs.Length; ++i) {
                    if (i > 0) subDirs += "\n";
                    // Keeps only the last path component, so a folder path ending in Profiles and
                    // then Ann yields just Ann. Names are joined with '\n'.
                    int lastSlash = dirs[i].LastIndexOf(Path.DirectorySeparatorChar);
                    if (lastSlash > -1) {
                        dirs[i] = dirs[i].Substring(lastSlash + 1);
                    }
                    subDirs += dirs[i];
                }
            }
            return true;
        }
        catch {
            return false;
        }
    }


    // Path


    private string GetSystemDirectory(string directory) {
        // ensure directory string ends with '/' (UNIX separator)
        if (directory.Length > 0 && directory[directory.Length - 1] != '/') {
            // For example, Storage/Profiles becomes Storage/Profiles/ and then, on Windows,
            // Storage\Profiles\. An empty string stays empty.
            directory += "/";
        }
        return (directory.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar));   // in case the string already uses a Windows separator, replace it with system separator (either UNIX or Windows)
    }

    private string AddFileExtension(string filename) {
        // check if file extension is not present
        if (Path.GetExtension(filename) == String.Empty) {
            // add the default file extension
            filename += ".xml";
        }
        // Names that already carry an extension pass through unchanged, so Profile.data stays as
        // it is while Profile would become Profile.xml.
        return (filename);
    }


    // Profile


    private void GetProfileNames(StorageOperation.GetProfileNames o) {
        // Lists folder names under Storage/Profiles, one per line. GetSubDirectories normalizes
        // the already normalized path again, which leaves it unchanged.
        o.success = GetSubDirectories(GetSystemDirectory("Storage/Profiles"), out o.data);
    }

    private void ProfileIsUnique(StorageOperation.ProfileIsUnique o) {
        // success holds the answer itself. It is true only when the profile controller does not
        // know the name and no folder exists for it under the storage root.
        o.success = (PlayerProfileController.get.ProfileExists(o.profileName) || Directory.Exists(GetSystemDirectory(ROOT_DIRECTORY + new PlayerProfile(o.profileName).profileDirectory)))? false : true;
    }

    /// <summary>
    /// Loads the profile.
    /// </summary>
    /// <param name="o">The o.</param>
    public void LoadProfile(StorageOperation.LoadProfile o) {

        // A missing or unreadable Profile.data is not a failure. The else branch builds default
        // profile data instead, so success ends up true either way.
        bool result = ReadFile(ROOT_DIRECTORY + o.p.profileDirectory, "Profile.data", out o.data);

        if (result) {
            o.data = Zip.Decompress(o.data);
        }
        else {

            // Set the storage data with our local defaults
            o.p.storageData = o.p.storageDataDefaults;

            // Storage.data is cleared and the directory set before Save, because Save prepends a
            // section tagged with Storage.directory to whatever data already holds. o.data then
            // receives exactly that new section.
            Storage.data = string.Empty;
            Storage.directory = o.p.profileDirectory;
            Storage.Save(o.p);
            o.data = Storage.data;
        }

        o.success = true;
    }

    public void SaveProfile(StorageOperation.SaveProfile o) {
        // Compressed with Zip so that LoadProfile's Zip.Decompress can read it back.
        o.success = WriteFile(ROOT_DIRECTORY + o.p.profileDirectory, "Profile.data", Zip.Compress(o.profileData));
    }

    public void DeleteProfile(StorageOperation.DeleteProfile o) {
        o.success = DeleteDirectory(ROOT_DIRECTORY + o.p.profileDirectory);
    }

    private bool DeleteDirectory(string dir)
    {
        bool result = true;
        // Deletes the folder and everything under it. A missing folder or any I/O failure makes
        // the caller's operation fail.
        try { Directory.Delete(GetSystemDirectory(dir), true); }
        catch { result = false; }
        return result;
    }

    // Savegame


    public void GetSavegameNames(StorageOperation.GetSavegameNames o) {
        // Lists savegame folder names under the profile's Savegames folder, one per line. The list
        // is empty when that folder does not exist.
        o.success = GetSubDirectories(GetSystemDirectory(ROOT_DIRECTORY + o.p.profileDirectory + "Savegames/"), out o.data);
    }

    public void GetSavegameInfos(StorageOperation.GetSavegameInfos o) {
        string directory = GetSystemDirectory(ROOT_DIRECTORY + o.p.profileDirectory + "Savegames/");
        if (Directory.Exists(directory)) {
            string[] savegameDirs = Directory.GetDirectories(directory);
            // Each savegame folder's Info.data is decompressed and appended with no separator, and
            // folders without that file are skipped. If Savegames does not exist, data is left as
            // it was and success is still true.
            o.data = string.Empty;
            string infoData;
            foreach (string dir in savegameDirs) {
                if (ReadFile(dir + Path.DirectorySeparatorChar, "Info.data", out infoData)) {
                    o.data += Zip.Decompress(infoData);
                }
            }
        }
        o.success = true;
    }

    private void SaveGame(StorageOperation.SaveGame o) {
        // The && skips the Game.data write once the Info.data write fails. The folder is named by
        // info.name, which LoadGame and DeleteGame must match through savegameName.
        o.success =
            WriteFile(ROOT_DIRECTORY + o.p.profileDirectory + "Savegames/" + o.info.name, "Info.data", Zip.Compress(o.infoData)) &&
            WriteFile(ROOT_DIRECTORY + o.p.profileDirectory + "Savegames/" + o.info.name, "Game.data", Zip.Compress(o.gameData));
    }

    private void LoadGame(StorageOperation.LoadGame o) {
        // Only a successful read is decompressed. On failure, data stays empty because ReadFile
        // cleared it.
        o.success = ReadFile(ROOT_DIRECTORY + o.p.profileDirectory + "Savegames/" + o.savegameName, "Game.data", out o.data);
        if (o.success) {
            o.data = Zip.Decompress(o.data);
        }
    }

    private void DeleteGame(StorageOperation.DeleteGame o) {
        o.success = DeleteDirectory(ROOT_DIRECTORY + o.p.profileDirectory + "Savegames/" + o.savegameName);
    }

}
