/// <summary>
/// State and description of a storage process. An operation and its engine share one instance.
/// </summary>
public class ProcessStatus {
	public ProcessState state;
	private string _description;

	public string description {
		get { return _description; }
	}

	public ProcessStatus(ProcessState state, string description) {
		SetStatus(state, description);
	}

	public void SetStatus(ProcessState state, string description) {
		this.state = state;
		_description = description;
	}
}
