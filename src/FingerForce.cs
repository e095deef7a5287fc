/*
 * Lets a finger drag pull a rigidbody across the ground plane. A touch on this object requests
 * focus. Once focus is granted, drag moves sets a target point, and each LateUpdate pushes the
 * body toward it. Ending the drag or destroying the object gives focus back.
 */
using UnityEngine;

/// <summary>
/// - adds forces to a rigidbody 
/// - move with finger drag gesture
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class FingerForce : MonoBehaviour, IFocusHandler
{

	public float intensity = 6f;
    public GameObject forceTarget;

	Vector3 targetPos;
	Rigidbody rb;
	
	bool hasFocus;

    #region Plane

    /// <summary>
    /// A horizontal plane through the origin (y = 0), onto which finger rays are projected.
    /// </summary>
    private static Plane plane = new Plane(Vector3.up, Vector3.zero);

    #endregion
    
	public void Awake()
	{
		rb = this.rigidbody;
	}

	public void LateUpdate()
	{
		if (hasFocus)
		{
			// Works like a spring: a target 2 units away with intensity 6 gives a force of 12
			// toward it, and the force shrinks as the body closes in.
			Vector3 force = targetPos - this.transform.position;
			rb.AddForce(force * intensity);
		}
	}

	public void OnEnable()
	{
		FingerGestures.OnFingerDown += new FingerGestures.FingerDownEventHandler(OnFingerDown);

		FingerGestures.OnFingerDragMove += new FingerGestures.FingerDragMoveEventHandler(OnDragMove);
		FingerGestures.OnFingerDragEnd += new FingerGestures.FingerDragEndEventHandler(OnDragEnd);
	}

	public void OnDisable()
	{
		// A new delegate for the same method on this instance compares equal, so this removes the
		// handler added in OnEnable.
		FingerGestures.OnFingerDown -= new FingerGestures.FingerDownEventHandler(OnFingerDown);
		
		FingerGestures.OnFingerDragMove -= new FingerGestures.FingerDragMoveEventHandler(OnDragMove);
		FingerGestures.OnFingerDragEnd -= new FingerGestures.FingerDragEndEventHandler(OnDragEnd);
	}

	public void OnFingerDown(int _fingerIndex, Vector2 _fingerPos)
	{
		GameObject obj = ClickRayCast.GetDownObject();
		bool gotClicked = (obj == this.transform.gameObject);

		if (gotClicked)
        {
			print("clicked fingerforce mesh: " + this.gameObject);
            FocusManager.RequestFocus(this, FocusPriority.InteractiveObject);
        }
	}

	public void OnGetFocus()
	{
		hasFocus = true;
		// Starting the target at the current position keeps the force at zero until the first drag
		// move.
		targetPos = this.transform.position;
	}

	public void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
		if (!hasFocus)
			return;

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(_fingerPos.x, _fingerPos.y, 0));

        float distance = 100f;
        // A ray that misses the ground (above the horizon) leaves the target where it is.
        if (!plane.Raycast(ray, out distance))
            return;

        targetPos = ray.GetPoint(distance);
        forceTarget.transform.position = targetPos;
	}
	
	public void OnDragEnd(int _fingerIndex, Vector2 _fingerPos)
	{
		ReleaseFocus();
	}

	public void OnDestroy()
	{
		ReleaseFocus();
	}

	public void ReleaseFocus()
	{
		if (hasFocus)
		{
			hasFocus = false;
			FocusManager.ReleaseFocus(this);
		}
	}
}
