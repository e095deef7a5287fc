using UnityEngine;

/// <summary>
/// On a camera target: a swipe (see SwipeButtons) flies the camera on to the given target.
/// </summary>
public class SwipeBehaviorZoomTo : MonoBehaviour
{
	public static bool isEnabled = true;

	public FingerGestures.SwipeDirection direction;
	public GameObject target;

	public void OnGetFocus()
	{
		if (isEnabled)
			CameraControl.GetInstance().SetTarget(target);
	}
}
