using UnityEngine;

public enum FixedCameraTransition
{
	Fade,
	Switch
}

/// <summary>
/// A fixed view, such as the main menu's: activating puts the camera there at once.
/// </summary>
[RequireComponent(typeof(CameraTarget))]
public class FixedCamera : MonoBehaviour
{
	public void Activate(FixedCameraTransition _transition)
	{
		CameraControl cc = CameraControl.GetInstance();
		cc.InstantlySetTarget(GetComponent<CameraTarget>());
		if (_transition == FixedCameraTransition.Fade)
			cc.StartFade();
	}

	public void Deactivate(FixedCameraTransition _transition)
	{
		CameraControl cc = CameraControl.GetInstance();
		cc.InstantlySetTarget(cc.overviewTarget);
	}
}
