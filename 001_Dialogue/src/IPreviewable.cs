using UnityEngine;

/// <summary>
/// An object with an image that shows it in the GUI.
/// </summary>
public interface IPreviewable
{
	Texture2D previewImage { get; set; }
}
