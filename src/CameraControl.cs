using UnityEngine;

/// <summary>
/// Flies the main camera between CameraTargets. The target the camera leaves hears OnTargetLost
/// when the flight starts, the new one becomes current and hears OnIsTarget on arrival.
/// </summary>
public class CameraControl : MonoBehaviour
{
	public CameraTarget overviewTarget;
	public CameraTarget currentTarget;
	public CameraTarget nextTarget;
	public float moveTimeSeconds = 1f;
	public float fadeTimeSeconds = 1f;

	static CameraControl instance;

	CameraTarget tempTarget;
	Vector3 moveStartPos;
	float moveTime;
	float fadeTimeLeft;

	public CameraControl()
	{
		instance = this;
	}

	public static CameraControl GetInstance()
	{
		return instance;
	}

	public void Awake()
	{
		currentTarget = overviewTarget;
		transform.position = GetView(overviewTarget).position;
	}

	public void Update()
	{
		if (fadeTimeLeft > 0)
			fadeTimeLeft -= Time.deltaTime;

		if (nextTarget == null)
			return;

		moveTime += Time.deltaTime;
		transform.position = Vector3.Lerp(moveStartPos, GetView(nextTarget).position, moveTime / moveTimeSeconds);
		if (moveTime >= moveTimeSeconds)
			Arrive();
	}

	static Transform GetView(CameraTarget _target)
	{
		return (_target.targetCamera != null) ? _target.targetCamera.transform : _target.transform;
	}

	public void SetTarget(GameObject _obj)
	{
		CameraTarget target = _obj.GetComponent<CameraTarget>();
		if (target == null)
		{
			Debug.LogWarning("cannot fly to an object without camera target: " + _obj);
			return;
		}
		if (IsAtTarget(target) || target == nextTarget)
			return;

		Leave();
		nextTarget = target;
		moveStartPos = transform.position;
		moveTime = 0;
	}

	public void InstantlySetTarget(CameraTarget _target)
	{
		if (IsAtTarget(_target))
			return;

		Leave();
		nextTarget = _target;
		Arrive();
	}

	/// <summary>
	/// Leaves the camera standing where it is, on a temporary target of its own.
	/// </summary>
	public void UseTempTargetNow()
	{
		if (tempTarget == null)
			tempTarget = new GameObject("CameraTempTarget").AddComponent<CameraTarget>();
		tempTarget.transform.position = transform.position;
		tempTarget.transform.eulerAngles = transform.eulerAngles;

		Leave();
		nextTarget = tempTarget;
		Arrive();
	}

	public void Overview()
	{
		SetTarget(overviewTarget.gameObject);
	}

	/// <summary>
	/// Drops a running flight.
	/// </summary>
	public void ResetMoveTarget()
	{
		nextTarget = null;
	}

	public bool IsAtTarget(CameraTarget _target)
	{
		return currentTarget == _target && nextTarget == null;
	}

	/// <summary>
	/// 1 at the overview, 0 at any other target; during a flight the share of the way to or from
	/// the overview.
	/// </summary>
	public float GetOverviewFactor()
	{
		float from = (currentTarget == overviewTarget) ? 1f : 0f;
		if (nextTarget == null)
			return from;

		float to = (nextTarget == overviewTarget) ? 1f : 0f;
		return Mathf.Lerp(from, to, moveTime / moveTimeSeconds);
	}

	public void StartFade()
	{
		fadeTimeLeft = fadeTimeSeconds;
	}

	public bool IsFading()
	{
		return fadeTimeLeft > 0;
	}

	public void SkipFade()
	{
		fadeTimeLeft = 0;
	}

	// The current target hears that it is left, unless a flight already left it.
	void Leave()
	{
		if (nextTarget == null && currentTarget != null)
			currentTarget.SendMessage("OnTargetLost", SendMessageOptions.DontRequireReceiver);
	}

	void Arrive()
	{
		currentTarget = nextTarget;
		nextTarget = null;
		Transform view = GetView(currentTarget);
		transform.position = view.position;
		transform.eulerAngles = view.eulerAngles;
		currentTarget.SendMessage("OnIsTarget", SendMessageOptions.DontRequireReceiver);
	}
}
