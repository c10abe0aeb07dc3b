using System.Collections;

/// <summary>
/// An object that Storage can save and restore: storageID names it, storageData holds its state
/// and storageDataDefaults the values of a fresh one.
/// </summary>
public interface IStorable
{
	string storageID { get; }
	Hashtable storageData { get; set; }
	Hashtable storageDataDefaults { get; }
}
