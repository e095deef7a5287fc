/*
 * Shows the swipe buttons only while the camera rests at a target that has a SwipeBehaviorZoomTo
 * component and is not fading. Pressing the up button sends an upward swipe to that behaviour. The
 * check runs only when the camera target changes; target records the last one handled, and
 * OnEnable clears it so the next Update checks again.
 */
using UnityEngine;


public class SwipeButtons : MonoBehaviour 
{
	public UIButton up;
	
	CameraTarget target;
	
	private void Awake()
	{
		SetButtonsActive(false);
	}
	
	private void OnEnable()
	{
		// Clearing the remembered target makes the next Update rerun the check.
		target = null;
	}
	
	private void Update()
	{
		CameraControl cc =  Camera.main.GetComponent<CameraControl>();
		if (cc.currentTarget == null || !cc.IsAtTarget(cc.currentTarget))
		{
			SetButtonsActive(false);
			return;
		}		
		
		// The same target was already handled, so the buttons keep their state.
		if (target == cc.currentTarget)
		{
			return;
		}
		
		target = cc.currentTarget;		
		
		SwipeBehaviorZoomTo swipeBehavior = cc.currentTarget.gameObject.GetComponent<SwipeBehaviorZoomTo>();
		// Buttons stay hidden while the camera is fading, even at a swipeable target.
		bool show = swipeBehavior != null && !cc.IsFading();
		SetButtonsActive(show);		
	}
	
	public void OnSwipe(EventInfo _info)
	{
		UIButton button = _info.caller.gameObject.GetComponent<UIButton>();
		
		if (button == up)
		{
			DoSwipe(FingerGestures.SwipeDirection.Up);
		}
	}
	
	void DoSwipe(FingerGestures.SwipeDirection _direction)
	{
		CameraControl cc =  Camera.main.GetComponent<CameraControl>();
		if (cc.currentTarget != null && cc.IsAtTarget(cc.currentTarget))
		{
			SwipeBehaviorZoomTo swipeBehavior = cc.currentTarget.gameObject.GetComponent<SwipeBehaviorZoomTo>();
			swipeBehavior.direction = _direction;
			// The direction is set before OnGetFocus so the behaviour acts on the upward swipe.
			swipeBehavior.OnGetFocus();
		}
	}
	
	void SetButtonsActive(bool _active)
	{
		// The children follow _active, then this object is switched back on so its Update keeps
		// polling the camera.
		gameObject.SetActiveRecursively(_active);
		
		// always show this object
		gameObject.active = true;
	}
}
