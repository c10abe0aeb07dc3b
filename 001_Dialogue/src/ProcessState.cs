/// <summary>
/// State of a storage process; BUSY while it runs, one of the others when it ends.
/// </summary>
public enum ProcessState {
	IDLE,
	BUSY,
	SUCCESS,
	FAILURE,
	ERROR,
}
