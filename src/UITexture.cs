/*
 * Draws a texture each frame with the immediate-mode GUI at its UIElement's accumulated position
 * and native size, scaled to screen pixels. Alignment pins an axis to a screen edge.
 */
using UnityEngine;

[RequireComponent(typeof(UIElement))]
public class UITexture : MonoBehaviour 
{
	public Texture2D texture;
	
	UIElement uiElement;
		
	public void Awake()
	{
		uiElement = this.GetComponent<UIElement>();
	}

	public void OnGUI()
	{
		if(!enabled)
		{
			return;
		}
		
		Vector2 totalPos = uiElement.GetAccumulatedPosition();
		
		Vector2 size = new Vector2(0,0);
		// Without a texture the size stays zero.
		if (texture != null)
		{
			size.x = texture.width;
			size.y = texture.height;
		}
		
		Rect position = new Rect(totalPos.x, totalPos.y, size.x, size.y);
		position = UIScaleManager.ApplyScaleInfo(position);
        float scale = UIScaleManager.GetScale();
		
		// An aligned axis ignores the accumulated position: it starts at the screen edge and adds
		// only the offset, scaled to pixels.
		if(uiElement.alignX == UIAlignX.Left)
		{
			position.x = 0;
			position.x += uiElement.offset.x*scale;
		}
		else if(uiElement.alignX == UIAlignX.Right)
		{
			position.x = Screen.width;
			position.x += uiElement.offset.x*scale;
		}
		if(uiElement.alignY == UIAlignY.Top)
		{
			position.y = 0;
			position.y += uiElement.offset.y*scale;
		}
		else if(uiElement.alignY == UIAlignY.Bottom)
		{
			position.y = Screen.height;
			position.y += uiElement.offset.y*scale;
		}
		
		GUI.depth = 10000 - this.uiElement.zIndex;
		GUI.DrawTexture(position, texture);
	}
}
