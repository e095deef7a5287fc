using UnityEngine;

/// <summary>
/// Clicking the object flies the camera to it.
/// </summary>
[RequireComponent(typeof(CameraTarget))]
public class ClickBehaviorZoomTo : MonoBehaviour, IFocusHandler
{
	public static bool isEnabled = true;

	public void OnUserClick()
	{
		if (isEnabled)
			FocusManager.RequestFocus(this, FocusPriority.InteractiveObject);
	}

	public void OnGetFocus()
	{
		FocusManager.ReleaseFocus(this);
		CameraControl.GetInstance().SetTarget(gameObject);
	}
}
