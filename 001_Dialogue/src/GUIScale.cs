using UnityEngine;

public class GUIScale : MonoBehaviour
{
	// Horizontal offset of the region of the screen that is drawn to.
	public static int xCoordinate;
	
	/// <summary>
	/// Four-by-three ratio; despite its name it widens the height into the drawn region's width.
	/// </summary>
	protected static float aspectRatio = 1.3333334f;

		// Returns a Rect representing the new location of the GUI.
		public static Rect CalculateNewScreenPosition(int screenWidth, int screenHeight)
		{
			// New style width calculation
			int width = (int)(screenHeight * aspectRatio);
			int height = screenHeight;

			// Fit to a widescreen phone
			if(screenWidth > width)
			{
				// Only wider screens get an offset, e.g. 1920 by 1080 gives width 1440 and offset 240.
				xCoordinate = (screenWidth - width) / 2;
			}
			else
			{
				xCoordinate = 0;
			}

			int yCoordinate = 0;
			return new Rect(xCoordinate, yCoordinate, width, height);
		}
		
		// This scales all values inputted to it to fit
		// screensizes/ratios properly.
	public static Rect ScaleOffset(Rect inputRect)
	{
		// Layout is authored for a 768-pixel-tall screen, so 1080 tall gives ratio about 1.41.
		float ratio = Screen.height / 768f;
		return new Rect(inputRect.x * ratio, inputRect.y * ratio, inputRect.width * ratio, inputRect.height * ratio);
	}
	
	public static Vector2 ScaleOffset(Vector2 inputVector)
	{
		float ratio = Screen.height / 768f;
		return new Vector2(inputVector.x * ratio, inputVector.y * ratio);
	}
	
	public static float Ratio
	{
		get
		{
			return Screen.height / 768f;
		}
	}
	
	/// <summary>
	/// The given style is modified in place, so scaling the same style twice compounds.
	/// </summary>
	public static GUIStyle Scale(GUIStyle inputStyle)
	{
		inputStyle.fixedHeight *= Ratio;
		inputStyle.fixedWidth *= Ratio;
		return inputStyle;
	}
}
