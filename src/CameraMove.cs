using UnityEngine;

/// <summary>
/// Drags pan the camera sideways while it stands at the overview; after the finger lifts the pan
/// drifts on and slows down.
/// </summary>
[RequireComponent(typeof(CameraControl))]
public class CameraMove : MonoBehaviour
{
	public float damping = 0.9f;

	CameraControl cameraControl;
	bool dragging;
	float delta;

	public void Awake()
	{
		cameraControl = GetComponent<CameraControl>();
	}

	public void OnEnable()
	{
		FingerGestures.OnFingerDragBegin += OnDragBegin;
		FingerGestures.OnFingerDragMove += OnDragMove;
		FingerGestures.OnFingerDragEnd += OnDragEnd;
	}

	public void OnDisable()
	{
		FingerGestures.OnFingerDragBegin -= OnDragBegin;
		FingerGestures.OnFingerDragMove -= OnDragMove;
		FingerGestures.OnFingerDragEnd -= OnDragEnd;
	}

	void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
	{
		// Only a drag that nothing else took focus for moves the camera.
		dragging = FocusManager.IsFocusEmpty() && cameraControl.IsAtTarget(cameraControl.overviewTarget);
	}

	void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
		if (!dragging)
			return;

		// The ground follows the finger: a drag to the right moves the camera left.
		Vector3 from = camera.ScreenToWorldPoint(Vector3.zero);
		Vector3 to = camera.ScreenToWorldPoint(new Vector3(_delta.x, 0, 0));
		delta = from.x - to.x;
		Move(delta);
	}

	void OnDragEnd(int _fingerIndex, Vector2 _fingerPos)
	{
		EndDrag();
	}

	public void Update()
	{
		if (dragging || delta == 0)
			return;

		delta *= damping;
		if (Mathf.Abs(delta) < 0.001f)
			delta = 0;
		Move(delta);
	}

	void Move(float _x)
	{
		if (cameraControl.IsAtTarget(cameraControl.overviewTarget))
			transform.position += new Vector3(_x, 0, 0);
	}

	public void ResetDelta()
	{
		delta = 0;
	}

	public void EndDrag()
	{
		dragging = false;
	}
}
