/*
 * Holds a global table of named values and tells listeners when float values change. Listeners can
 * register for an exact name or for any name that contains a given substring. It also keeps, per
 * level name, a list of effect records (a type plus its data). ApplyStoredObjectStates rebuilds
 * and applies the records for the loaded level. The storageData property flattens both the values
 * and the effect records into one Hashtable and rebuilds them from it, applying the current
 * level's effects at the end.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
	
/// <summary>
/// Global controller for game-communication in the Info namespace.
/// 
/// This includes mainly variables and notifications.
/// This controller does NOT control it in any direction,
/// it's just an iformation hall.
/// </summary>
public class InfoController : MonoBehaviour, IStorable
{
    #region Singleton stuff

    //Singleton class
    static InfoController instance = null;
    /// <summary>
    /// Loads the instance from Resources on first access; if the load fails, instance stays null
    /// and the next access tries again.
    /// </summary>
    public static InfoController get {
        get {
            if(instance == null)
                instance = Resources.Load("Standard/EditMode/InfoController", typeof(InfoController)) as InfoController;
            return instance;
    } }
    /// <summary>
    /// Lets callers check for an instance without triggering the Resources load.
    /// </summary>
    public static bool exist { get { return instance != null; } }
    //END SINGLETON CLASS

    #endregion Singleton stuff

    /// <summary>Clears all existing variables and subscriptions to varnames</summary>
    /// <remarks>Variable names must still be known to subscribe to varnames.</remarks>
    public void Clear() {
        // Swaps in a new table rather than clearing it, so a table already handed out by
        // storageData keeps its old contents.
        _variables = new Hashtable();
        registeredEffects.Clear();
        variableSubscriptions.Clear();
        partialVariableSubscriptions.Clear();
    }

    #region SUBSCRIPTIONS TO VARIABLES
    /// <summary>
    /// One multicast delegate per name. Removing the last callback with -= leaves a null value
    /// under the key, which is why NotifySubscribers checks for null.
    /// </summary>
    protected Dictionary<string, VariableChanged> variableSubscriptions = new Dictionary<string, VariableChanged>();
    /// <summary>
    /// Keys are substrings tested against each changed variable name, so an empty key matches every
    /// variable.
    /// </summary>
    protected Dictionary<string, PartialVariableChanged> partialVariableSubscriptions = new Dictionary<string, PartialVariableChanged>();
    
    /// <summary>Listen for changes to a variable of a given name</summary>
    public void SubscribeToVariable(string variable, VariableChanged callBack) {
        if (variableSubscriptions.ContainsKey(variable)) {
            variableSubscriptions[variable] += callBack;
        } else {
            variableSubscriptions[variable] = callBack;
        }
    }

    /// <summary>
    /// Listen for changes to a variable whose name contains the given string.
    /// Can be used in fx dialoges, to listen for which page is selected.
    /// Just subscribe to say "Dialogue.Node.IsSelected"
    /// </summary>
    public void SubscribeToPartialVariable(string variable, PartialVariableChanged callBack) {
        if (partialVariableSubscriptions.ContainsKey(variable)) {
            partialVariableSubscriptions[variable] += callBack;
        } else {
            partialVariableSubscriptions[variable] = callBack;
        }
    }    
    
    public void UnsubscribeFromVariable(string variable, VariableChanged callBack) {
        if(variableSubscriptions.ContainsKey(variable)) {
            variableSubscriptions[variable] -= callBack;
        }
    }
    public void UnsubscribeFromVariable(string variable, PartialVariableChanged callBack) {
        if (partialVariableSubscriptions.ContainsKey(variable)) {
            partialVariableSubscriptions[variable] -= callBack;
        }
    }
    /// <summary>
    /// A missing previous value (null) counts as 0f, so the first SetVariable("Door", 1f) notifies
    /// with (0, 1). Pairs that are not both floats, such as strings or bools, notify nobody.
    /// </summary>
    protected void NotifySubscribers(string variable, object before, object after) {
        if(before == null)
            before = 0f;
        if(before is float && after is float) {
            NotifySubscribers(variable,(float)before,(float)after);
        }
    }
    protected void NotifySubscribers(string variable, float before, float after) {
        
        // Exact-name subscribers run first, then every partial subscriber whose key occurs in the
        // name.
        if(variableSubscriptions.ContainsKey(variable) && variableSubscriptions[variable] != null) {
            variableSubscriptions[variable](before,after);
        }
        foreach(KeyValuePair<string, PartialVariableChanged>  subscription in partialVariableSubscriptions) {
            // For example, a subscription to "Dialogue.Node" fires for "Dialogue.Node.IsSelected"
            // and receives the full variable name.
            if(variable.Contains(subscription.Key) && subscription.Value != null)
                subscription.Value(variable, before, after);
        }
    }

    #endregion SUBSCRIPTIONS TO VARIABLES

    Hashtable _variables = new Hashtable();
    protected Hashtable variables { get { return _variables; } }
    /// <summary>
    /// A shallow copy: adding or removing keys does not touch the live table, but the stored
    /// objects are shared.
    /// </summary>
    public Hashtable variablesCopy { get { return new Hashtable(_variables); } }
    
    /// <summary>
    /// Set the provided variable to 1
    /// </summary>
    public void SetVariable(string var) {
        SetVariable(var, 1f);
    }
    /// <summary>
    /// Set the provided variable to 0
    /// </summary>
    public void ClearVariable(string var) {
        SetVariable(var, 0f);
    }
    /// <summary>
    /// True only for a nonzero float or a true bool; a missing name or any other type gives false.
    /// </summary>
    public bool IsVariableSet(string var) {
        bool isset = false;
        if (variables.ContainsKey(var) && variables[var] is float) {
            float val = (float)variables[var];
            isset = val != 0;
        } else if (variables.ContainsKey(var) && variables[var] is bool) {
            bool val = (bool)variables[var];
            isset = val;
        }
        return isset;
    }
    public bool HasVariable(string var) {
        return variables.Contains(var);
    }
    /// <summary>
    /// Ints are turned into floats so that GetVariable&lt;float&gt; and notifications work; other
    /// numeric types are stored as they are. Subscribers run before the new value is stored, so
    /// reading the variable inside a callback returns the old value.
    /// </summary>
    public void SetVariable(string var, object value) {
        if (value is int) value = (float)(int)value;
        NotifySubscribers(var,variables[var],value);
        variables[var] = value;
    }
    /// <summary>
    /// The stored object must be of type T, so GetVariable&lt;int&gt; on a stored 3f returns 0.
    /// </summary>
    public T GetVariable<T>(string var) {
        if(variables.ContainsKey(var) && variables[var] is T)
            return (T)variables[var];
        return default(T);
    }
    public T GetVariable<T>(string var, T defaultValue) {
        if(variables.ContainsKey(var) && variables[var] is T)
            return (T)variables[var];
        return defaultValue;
    }
    /// <summary>
    /// Gets a value of the provided variable,
    /// 0 if it doesn't exist.
    /// </summary>
    public object GetVariable(string var) {
        // A missing name gives 0f, so callers can treat an unset variable as a zero float.
        if(variables.ContainsKey(var))
            return variables[var];
        return 0f;
    }
    public void ModifyVariable(string var, float value) {
        ModifyVariable(var,value,float.NegativeInfinity,float.PositiveInfinity);
    }
    /// <summary>
    /// Adds to an existing float and clamps the result: 5 plus 10 in the range 0 to 10 gives 10 and
    /// notifies (5, 10). An existing value that is not a float is left alone, with no notification.
    /// A missing name is set to the clamped value through SetVariable.
    /// </summary>
    public void ModifyVariable(string var, float value, float min, float max) {
        if (variables.Contains(var)) {
            object existingData = variables[var];
            if (existingData is float) {
                float v = Mathf.Clamp((float)existingData + value,min,max);
                NotifySubscribers(var,existingData,v);
                variables[var] = Mathf.Clamp((float)existingData+value,min,max);
            }
        }  else {
            SetVariable(var,Mathf.Clamp(value,min,max));
        }
    }

    /// <summary>
    /// Adds string concatenation,
    /// Can be used to make personal history
    /// </summary>
    public void ModifyVariable(string var, string value) {
        // Appends to an existing string and leaves values of other types unchanged. Because the
        // values are strings, the notify call reaches no subscriber.
        if (variables.Contains(var)) {
            object existingData = variables[var];
            if (existingData is string) {
                string s = (string)existingData + value;
                NotifySubscribers(var,value,s);
                variables[var] = s;
            }
        }  else {
            SetVariable(var,value);
        }
    }
    /// <summary>
    /// Enough to rebuild an effect later: the concrete type to create and the storage data to give
    /// it.
    /// </summary>
    public class TypeDataPair {
        public Type type; public Hashtable data;
        public TypeDataPair(Type type, Hashtable data) {this.type = type;this.data = data;}
    }
    /// <summary>
    /// Keyed by level name, so each level replays only its own effects.
    /// </summary>
    protected Dictionary<string, List<TypeDataPair> > registeredEffects = new Dictionary<string, List<TypeDataPair> >();

    public void RegisterEffect<T>(T instance) where T : IStorable, IHasAtomicEffect{
        // The predicate always returns false, so nothing earlier is removed and entries add up.
        RegisterEffect(instance,(TypeDataPair obj) => false);
    }
    public void RegisterEffect<T>(T instance,
                                  Predicate<TypeDataPair> isSuperfluous) 
                                where T : IStorable, IHasAtomicEffect {
        RegisterEffect(instance,Application.loadedLevelName, isSuperfluous);
    }
    public void RegisterEffect<T>(T instance, string levelName,
                                  Predicate<TypeDataPair> isSuperfluous) 
                                where T : IStorable, IHasAtomicEffect {
        // Runs the predicate over the level's existing entries before adding the new one, so
        // callers can drop entries the new effect replaces. A null predicate skips the removal.
        // The Hashtable that storageData returns at this moment is what gets kept.
        if (!registeredEffects.ContainsKey(levelName))
            registeredEffects.Add(levelName, new List<TypeDataPair>());
        if (isSuperfluous != null)
            this.registeredEffects[levelName].RemoveAll(isSuperfluous);
        TypeDataPair pair = new TypeDataPair(instance.GetType(), instance.storageData);
        this.registeredEffects[levelName].Add(pair);
    }

    public void ApplyStoredObjectStates () {
        if (registeredEffects.ContainsKey(Application.loadedLevelName)) {
            foreach (TypeDataPair pair in registeredEffects[Application.loadedLevelName]) {
                // Activator.CreateInstance needs a public parameterless constructor and a non-null
                // type, and throws otherwise, before reaching the error log below.
                object entry = Activator.CreateInstance(pair.type);
                if (entry != null &&
                    (entry is IHasAtomicEffect && entry is IStorable)) {
                    ((IStorable)entry).storageData = pair.data;
                    ((IHasAtomicEffect)entry).ApplyEffect();
                } else {
                    // Reached when the created object lacks IHasAtomicEffect or IStorable.
                    Debug.LogError(string.Format("registered effect didn't fulfill precondictions"));
                }
            }
        }
    }

    #region Storage

    public string storageID { get { return GetType().ToString(); } }
    
    /// <summary>
    /// For a level "Town" with two effects, this writes "registeredEffects[Town].Count" = 2, then
    /// ".type" and ".data" keys for indexes 0 and 1, plus "registeredEffects.Keys" = {"Town"}. The
    /// variables table is put in by reference.
    /// </summary>
    public Hashtable storageData {
        get {
            Hashtable ht = new Hashtable();
            ht["variables"] = _variables;
            string[] keys = new string[registeredEffects.Keys.Count];
            int counter = 0;
            foreach (string key in registeredEffects.Keys) {
                keys[counter++] = key;
                ht[string.Format("registeredEffects[{0}].Count", key)] = registeredEffects[key].Count;
                for (int i = 0; i < registeredEffects[key].Count; i++) {
                    // The type is stored by its full name. Type.GetType in the setter resolves
                    // such a name only from the calling assembly or mscorlib, and returns null
                    // otherwise.
                    ht[string.Format("registeredEffects[{0}][{1}].type", key, i)] = registeredEffects[key][i].type.ToString();
                    ht[string.Format("registeredEffects[{0}][{1}].data", key, i)] = registeredEffects[key][i].data;
                }
            }
            ht["registeredEffects.Keys"] = keys;
            return ht;
        }
        // Every key written by the getter must be present, as in storageDataDefaults; a missing
        // keys array makes the loop throw. Subscriptions are kept as they are.
        set {
            // Replaces all values without notifying subscribers.
            _variables = (Hashtable)value["variables"];
            this.registeredEffects = new Dictionary<string, List<TypeDataPair>>();
            string[] keys = (string[])value["registeredEffects.Keys"];
            foreach (string key in keys) {
                this.registeredEffects.Add(key, new List<TypeDataPair>());
                int count = (int)value[string.Format("registeredEffects[{0}].Count", key)];
                for (int i = 0; i < count; i++) {
                    TypeDataPair pair = new TypeDataPair(Type.GetType((string)value[string.Format("registeredEffects[{0}][{1}].type", key, i)]), (Hashtable)value[string.Format("registeredEffects[{0}][{1}].data", key, i)]);
                    this.registeredEffects[key].Add(pair);
                }
            }
            // Effects for the level loaded at restore time are applied immediately.
            ApplyStoredObjectStates();
        }
    }
    /// <summary>
    /// An empty variables table and an empty key array, which the setter accepts and turns into
    /// empty state.
    /// </summary>
    public Hashtable storageDataDefaults {
        get {
            Hashtable ht = new Hashtable();
            ht["variables"] = new Hashtable();
            ht["registeredEffects.Keys"] = new string[0];
            return ht;
        }
    }

    #endregion Storage
}
