using UnityEngine;
using System.Collections;

/// <summary>
/// Blocking Rect capable of detecting mouse actions by focus priority grouping and holding starting focus object until event isn't fully handled
/// </summary>
[RequireComponent(typeof(UIElement))]
public class UIBlockingRect : MonoBehaviour, IFocusHandler
{
	
	/// <summary>
	/// width of the element
	/// </summary>
	public float width;
	
	/// <summary>
	/// height of the elements
	/// </summary>
	public float height;
	
	/// <summary>
	/// use guiTexture associated with current object - calculate bounds
	/// </summary>
	public bool useSizeFromGUITexture;
	
	/// <summary>
	/// special mode check - cover up the whole screen
	/// </summary>
	public bool checkFullscreen;
	
	
	// method caching and holding intenal structures
	bool hasFocus;			// holds if this object has focus
	private UIElement uiel;	// holds UIElement associated with current component
	
	//
	// Caches UIElement of current object
	//
	public void Awake()
	{
		uiel = gameObject.GetComponent<UIElement>();
	}
	
	public void OnEnable()
	{
		// FingerGestures events are static. OnDisable removes these same handlers so a disabled
		// rect stops receiving touches.
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
	}
	
	public void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
	}
	
	//
	// Check if he event fits in current rect and request focus
	//
	private void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		// Only the first finger is handled.
		if(fingerIndex != 0)
		{
			Debug.LogWarning("invalid finger index on ui blocking rect - skipping finger down");
			return;
		}
		
		// special check - whole screen
		if(checkFullscreen)
		{
			// Fullscreen mode takes focus on any touch, whatever the bounds.
			RequestFocus();
			return;				
		}
		
		// check bounds using actual guiTexture of current transform
		if(useSizeFromGUITexture)
		{
			GUITexture tex = guiTexture;
			if(tex != null && tex.HitTest(fingerPos))
				RequestFocus();
			
			return;
		}
		
		// fallback test - just check bounds of predefined rect
		Vector2 p = uiel.GetAccumulatedPosition();
		// width and height are unscaled UI units. ApplyScaleInfo converts the rect to screen
		// pixels.
		Rect r = new Rect(p.x, p.y, width, height);
		r = UIScaleManager.ApplyScaleInfo(r);
		if(r.Contains(fingerPos))
			RequestFocus();
	}
	
	
	//
	// Request focus on focus manger - it will be granted if nothing has higher priority
	//
	void RequestFocus()
	{
		print("hit on ui blocking rect (requesting focus)");
		// hasFocus becomes true only when OnGetFocus is called back.
		FocusManager.RequestFocus(this, FocusPriority.UIObject, uiel.zIndex);
	}
	

	//
	// Got focus - ui blocking rect has special behaviour: it keeps focus
	// until event is not fully handled
	//
	public void OnGetFocus()
	{
		hasFocus = true;
		print("ui blocking rect HAS focus");
	}

	//
	// Release focus if this object has any
	void ReleaseFocus()
	{
		// Releases only focus that was granted, so a rect never releases focus it doesn't hold.
		if (hasFocus)
			FocusManager.ReleaseFocus(this);
		
		hasFocus = false;
	}


	//
	// Fully handle finger up event, than release focus
	//
	void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if(fingerIndex != 0)
		{
			Debug.LogWarning("invalid finger index on ui blocking rect - skipping finger up");
			return;
		}
		
		
		Debug.Log("ui blocking rect finger up");
		// Coroutines can't start on an inactive object, so that case releases at once.
		if (gameObject.active) StartCoroutine(ReleaseFocusDelayed());
		else ReleaseFocus();
	}

	
	//
	// delay the ReleaseFocus() till nearest end of frame
	// as a side-effect position & scale are updated just before modal reset
	//
	System.Collections.IEnumerator ReleaseFocusDelayed()
	{
	    Debug.Log("ui blocking rect focus release next frame");
		// Focus is held until the end of the current frame, through the rest of this frame's touch
		// handling.
		yield return new WaitForEndOfFrame();

		Debug.Log("ui blocking rect focus release NOW");
		ReleaseFocus();
	}
	
	//
	// Release focus prior to destroying
	//
	void OnDestroy()
	{
		// Destroying while holding focus would otherwise leave it held.
		ReleaseFocus();
	}
}
