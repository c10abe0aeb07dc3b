using UnityEngine;

/// <summary>
/// Interest point. Gives you something to read about when you click it.
/// Generally can be used in place of pooling supplies or as a method of conveying information when
/// being presented with an interactable object.
/// </summary>
[AddComponentMenu("Wiring/Scene Item")]
public class InterestPoint : MonoBehaviour, IClickable, IPreviewable {
	/// <summary>
	/// Clickable scene object. Shows a localized description and runs dialogue effects when its
	/// popup closes.
	/// </summary>
	public MouseCursor _cursor;
	public Texture2D _image = null;
	public string descriptionID = string.Empty;
	public string[] effects = new string[0];

	bool IClickable.enabled {
		get { return this.enabled; }
		set { this.enabled = value; }
	}

	public MouseCursor cursor {
		get { return _cursor; }
	}
	
	public string id {
		// Always empty, so interest points carry no identity through IClickable.
		get { return string.Empty; }
	}
	
	public string description {
		get { return Local.STR[descriptionID]; }
	}
	// Hack to save time and IPreviewable interface since only 3 TPs (thus 3 images)
	// are preset at start and do not need updating later.
	public Texture2D previewImage {
		get { return _image; }
		set { _image = value; }
	}
	
	void Awake(){
		// Layer 11 is used as the clickable layer. Only layers other than 0 and 11 cause a
		// warning, but the object is moved to 11 either way.
		if (this.gameObject.layer != 0 && this.gameObject.layer != 11) {
			Debug.LogWarning (string.Format ("The layer of {0} was {1}, but has been changed to Clickable", this.name, LayerMask.LayerToName (gameObject.layer)), this);
		}
		this.gameObject.layer = 11;
	}
	
	public virtual bool Click(){
		// Clicking always succeeds. Subclasses can override this to refuse.
		return true;
	}
	
	// Run the effects once the popup is closed.
	protected void PopupClosed(){
		foreach(string effect in this.effects){
			// Empty entries are skipped, so an effects array padded in the inspector is harmless.
			if(effect != string.Empty){
				// The descriptionID plus the instance ID gives each object its own parser context,
				// even when several share a description.
				Dialogue.ActionParser actions = new Dialogue.ActionParser(effect,descriptionID+"_"+GetInstanceID());	
				actions.Run( new Dialogue.Conversation(null) );
			}
		}
	}

}
