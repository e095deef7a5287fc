// Stand-in for the FingerGestures touch plug-in: a scene component that reads the pointer from
// Input each frame and raises the plug-in's static finger events (one finger, index 0).
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection { Left, Right, Up, Down }

	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
	public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerMoveEventHandler OnFingerMove;
	public static event FingerDragBeginEventHandler OnFingerDragBegin;
	public static event FingerDragMoveEventHandler OnFingerDragMove;
	public static event FingerDragEndEventHandler OnFingerDragEnd;

	/// <summary>How far, in pixels, a held finger moves before it counts as a drag.</summary>
	public float dragThreshold = 5f;

	bool down;
	bool dragging;
	Vector2 startPos;
	Vector2 lastPos;
	float downTime;

	void Update()
	{
		Vector2 pos = Input.mousePosition;
		bool pressed = Input.GetMouseButton(0);

		if (pressed && !down)
		{
			down = true;
			dragging = false;
			startPos = lastPos = pos;
			downTime = Time.time;
			if (OnFingerDown != null) OnFingerDown(0, pos);
		}
		else if (pressed && down && pos != lastPos)
		{
			if (OnFingerMove != null) OnFingerMove(0, pos);
			if (!dragging && (pos - startPos).magnitude >= dragThreshold)
			{
				dragging = true;
				if (OnFingerDragBegin != null) OnFingerDragBegin(0, pos, startPos);
			}
			else if (dragging && OnFingerDragMove != null)
				OnFingerDragMove(0, pos, pos - lastPos);
			lastPos = pos;
		}
		else if (!pressed && down)
		{
			down = false;
			if (dragging && OnFingerDragEnd != null) OnFingerDragEnd(0, pos);
			dragging = false;
			if (OnFingerUp != null) OnFingerUp(0, pos, Time.time - downTime);
		}
	}
}
