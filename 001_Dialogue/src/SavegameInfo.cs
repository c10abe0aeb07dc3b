/*
 * SavegameInfo is a named, timestamped savegame record whose equality and storage come from
 * BasicSavegameInfo. SavegameInfoList is a list of these records that can be searched and pruned
 * by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SavegameInfo : BasicSavegameInfo, IEquatable<SavegameInfo>, IStorable {

    /// <summary>
    /// Stamps the record with the local time at construction.
    /// </summary>
    public SavegameInfo(string name) : this(name, DateTime.Now) {}
    public SavegameInfo(string name,
                        DateTime time) : base(name,time) {
    }

    public bool Equals(SavegameInfo other) {
        return base.Equals(other);
    }

    public override Hashtable storageData {
        get {
            return base.storageData;
        }
        set {
            base.storageData = value;
        }
    }
    public override Hashtable storageDataDefaults {
        get {
            return base.storageDataDefaults;
        }
    }
}

public class SavegameInfoList : List<SavegameInfo> {
    /// <summary>
    /// Every parameterless construction calls Update, which logs a line.
    /// </summary>
    public SavegameInfoList() : this(true) {}
    public SavegameInfoList(bool update) {
        if (update)
            Update();
    }
    public SavegameInfoList Copy() {
        // Shallow copy: the new list shares the same SavegameInfo objects, but not its storage.
        SavegameInfoList copy = new SavegameInfoList(false);
        copy.AddRange(this);
        return copy;
    }
    public bool Contains(string savegameName) {
        bool contains = false;
        // Stops at the first record whose name matches.
        for(int i = 0; !contains && i < this.Count; i++) {
            contains = this[i].name == savegameName;
        }
        return contains;
    }
    public void Remove(string savegameName) {
        bool foundIt = false;
        // Removes only the first record with that name; any later duplicates stay in the list.
        for(int i = 0; !foundIt && i < this.Count; i++) {
            if (this[i].name == savegameName) {
                RemoveAt(i);
                foundIt = true;
            }
        }
        if(!foundIt) {
            Debug.Log("Unable to remove \"" + savegameName + "\" from savegame list, because no such savegame was found");
        }
    }

    /// <summary>
    /// Automatically called in constructor.
    /// Not used.
    /// </summary>
    public void Update() {
        // Only logs, so a constructor asked to update still leaves the list empty.
        Debug.Log(GetType().ToString()+".Update() does nothing");
    }
}
