/// <summary>
/// Where Storage keeps its data. AUTO_DETECT (the default) picks DATABASE on the web player, else FILE.
/// </summary>
public enum StorageLocation {
	AUTO_DETECT,
	FILE,
	DATABASE,
}
