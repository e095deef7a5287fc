using UnityEngine;

/// <summary>
/// A place the camera can fly to; the view is targetCamera's transform, or this object's own when
/// no camera is set.
/// </summary>
public class CameraTarget : MonoBehaviour
{
	public Camera targetCamera;
}
