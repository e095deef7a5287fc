/*
 * Slides the UIElement's offset between startOffset and endOffset over moveTimeSeconds of real
 * time. Show and Hide set the direction and start time, and EarlyUIUpdate, when called, moves the
 * offset until the ratio reaches 1. Reset and Skip jump straight to the start or end.
 */
using UnityEngine;

[RequireComponent(typeof(UIElement))]
public class UIAnimation : MonoBehaviour
{
	public Vector2 startOffset;
	public Vector2 endOffset;
	
	private Vector2 lastPos;
	
	private UIElement uiElement;
	
	public float moveTimeSeconds = 2;
	/// <summary>
	/// A negative value means no animation is running.
	/// </summary>
	private float startTime = -1;
	private bool reverse = true;
	
	public void Awake()
	{
		// hack
		if(uiElement == null)
		{
			
	        transform.position = Vector3.zero;
	        transform.eulerAngles = Vector3.zero;
	        transform.localScale = new Vector3(0, 0, 1);
			
			uiElement = gameObject.GetComponent<UIElement>();
		}
	}
	
	public void EarlyUIUpdate()
	{
		if(startTime < 0)
			return;
		
		// With moveTimeSeconds 2, one second after Show gives a ratio of 0.5, halfway to
		// endOffset.
		float ratio = (Time.realtimeSinceStartup - startTime) / moveTimeSeconds;
		if(ratio >= 1f)
		{
			ratio = 1f;
			startTime = -1;
		}
		
		Vector2 offset = reverse ? Vector2.Lerp(endOffset, startOffset, ratio) : Vector2.Lerp(startOffset, endOffset, ratio);
		
		uiElement.offset = offset;
	}
	
	public void Show()
	{
		reverse = false;
		startTime = Time.realtimeSinceStartup;
	}
	
	public void Hide()
	{
		reverse = true;
		startTime = Time.realtimeSinceStartup;
	}
	
	public void ToggleAnimation()
	{
		// A toggle while an animation is running is ignored.
		if(startTime > 0)
			return;
		
		if(reverse)
			Show();
		else
			Hide();
	}
	
	public void Reset()
	{
		startTime = -1;
		reverse = true;
		
		uiElement.offset = startOffset;
		uiElement.Update();
	}
	
	public void Skip()
	{
		startTime = -1;
		reverse = false;
		
		uiElement.offset = endOffset;
		uiElement.Update();
	}
}
