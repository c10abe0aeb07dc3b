/// <summary>
/// Empty public class; it declares no fields, properties or methods.
/// </summary>
public class FileStorageEngine_Operations  {

}
