using UnityEngine;

/// <summary>
/// Covers whole screen with color specified in inspector
/// </summary>
public class FullscreenRect : MonoBehaviour 
{
	/// <summary>
	/// Screen color
	/// </summary>
	public Color32 color;

	/// <summary>
	/// last used color cache
	/// </summary>
	Color32 currentColor;

	/// <summary>
	/// GUI texture (filled with `color` of this rect)
	/// </summary>
	GUITexture guitex;

	// Initialize texture and guiTexture
	void Awake() 
	{
		// Zero x and y scale lets pixelInset alone size the GUITexture.
		transform.localScale = new Vector3(0,0,1);
		// Every pixel holds the same color, so this small texture can be stretched over the whole
		// screen.
		Texture2D texture = new Texture2D(16, 16);

		guitex = gameObject.AddComponent<GUITexture>();
		guitex.texture = texture;

		ApplyColor();
	}

	/// <summary>
	/// paint whole rect with color specified in `color`
	/// </summary>
	public void ApplyColor()
	{
		// Cached so LateUpdate repaints only when color changes.
		currentColor = color;		// store as current


		// set all pixels to new color
		Texture2D texture = guitex.texture as Texture2D;
		for(int x=0; x<texture.width; x++)
		{
			for(int y=0; y<texture.height; y++)
			{
				texture.SetPixel(x, y, color);
			}
		}
		// SetPixel changes reach the screen only after Apply.
		texture.Apply();
	}

	// check if any changes were made and repaint is required
	void LateUpdate()
	{
		if(!Utils.AreColorsEqual(color, currentColor))
		{
			ApplyColor();
		}

		// adjust size of texture to actual screen resolution
		guitex.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
	}
}
