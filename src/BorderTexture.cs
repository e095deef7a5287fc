/*
 * Draws a texture as a band across the top of the screen, screen-wide minus padding and scaled by
 * UIScaleManager. Without useOnGUI, Update sizes the GUITexture's pixel inset each frame; with it,
 * Start adds a UIElement and hides the GUITexture, and OnGUI draws the texture.
 */
using UnityEngine;

public class BorderTexture : MonoBehaviour
{
	public int zIndex;
	
	public bool useOnGUI;
	private UIElement uiElement;
	
	public float paddingXLeft;
	public float paddingXRight;
	
	protected void Start()
	{
		if(useOnGUI)
		{
			uiElement = gameObject.AddComponent<UIElement>();
			uiElement.zIndex = zIndex;

			guiTexture.enabled = false;
		}
		
		Update();
	}
	
	
	protected void Update()
	{
		if(!useOnGUI)
		{
			//set transform
			float scale = UIScaleManager.GetScale();
			
			float h = guiTexture.texture.height * scale;
			// A y of Screen.height - h puts the band at the top edge; right padding is subtracted
			// twice.
			guiTexture.pixelInset = new Rect(paddingXLeft * scale, Screen.height - h, Screen.width - paddingXRight * scale * 2, h);
			
			transform.localScale = Vector3.zero;
	
			Vector3 p = Vector3.zero;
			p.z = zIndex;
	
			transform.localPosition = p;
		}
	}
	
	protected void OnGUI()
	{
		if(!useOnGUI)
			return;
			
		float scale = UIScaleManager.GetScale();
		
		Vector2 pos = uiElement.GetAccumulatedPosition();
		
		Texture tex = guiTexture.texture;
		Vector2 size = new Vector2(0, 0);
		if(tex != null)
		{
			size.x = Screen.width / scale;
			size.y = tex.height;
		}
		
		Rect r = new Rect(pos.x, pos.y, size.x - (paddingXRight * 2), size.y);
		r = UIScaleManager.ApplyScaleInfo(r);
		
		r.x = paddingXLeft * scale;
		r.y = 0;
		
		// Lower GUI.depth draws in front, so a larger zIndex ends up on top.
		GUI.depth = 10000 - zIndex;
		GUI.DrawTexture(r, tex); 
	}
}
