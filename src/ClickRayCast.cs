using UnityEngine;

/// <summary>
/// Finds the object under a screen point through the main camera, and sends OnUserClick to an
/// object that a finger went down and up on without dragging.
/// </summary>
public class ClickRayCast : MonoBehaviour
{
	static RaycastHit lastHit;
	static GameObject downObject;
	static bool dragged;

	public void OnEnable()
	{
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerDragBegin += OnDragBegin;
		FingerGestures.OnFingerUp += OnFingerUp;
	}

	public void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerDragBegin -= OnDragBegin;
		FingerGestures.OnFingerUp -= OnFingerUp;
	}

	/// <summary>
	/// Returns the object of the nearest collider under the point, or null; GetHitInfo tells the
	/// hit.
	/// </summary>
	public static GameObject GetObjectUnderPoint(int _x, int _y)
	{
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(_x, _y, 0));
		if (!Physics.Raycast(ray, out lastHit))
			return null;

		return lastHit.collider.gameObject;
	}

	public static RaycastHit GetHitInfo()
	{
		return lastHit;
	}

	/// <summary>
	/// The object under the finger when it last went down.
	/// </summary>
	public static GameObject GetDownObject()
	{
		return downObject;
	}

	void OnFingerDown(int _fingerIndex, Vector2 _fingerPos)
	{
		if (_fingerIndex != 0)
			return;

		downObject = GetObjectUnderPoint((int)_fingerPos.x, (int)_fingerPos.y);
		dragged = false;
	}

	void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
	{
		dragged = true;
	}

	void OnFingerUp(int _fingerIndex, Vector2 _fingerPos, float _timeHeldDown)
	{
		if (_fingerIndex != 0)
			return;

		GameObject upObject = GetObjectUnderPoint((int)_fingerPos.x, (int)_fingerPos.y);
		if (upObject != null && upObject == downObject && !dragged)
		{
			upObject.SendMessage("OnUserClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
