using UnityEngine;
using System.Collections;

/// <summary>
/// this class is used to animate a given object to follow a target
/// </summary>
[RequireComponent(typeof(AnimationQueue))]
public class TargetFollower : MonoBehaviour
{

	FollowerState state = FollowerState.WaitingForTarget;
	FollowerState nextState = FollowerState.WaitingForTarget;

	public bool DEBUG;
	public bool moveOnPlane;
	
	[SerializeField]
	TargetObject m_target;
	TargetObject m_lastTarget;
	public TargetObject lastTarget { get { return m_lastTarget; } }
	

	
	public TargetObject target
	{
		get { return m_target; }
		set
		{
			// A new target keeps the old one in lastTarget and requests approaching. Null resets
			// to waiting without touching the animation queue.
			if (value != null)
			{
				m_lastTarget = m_target;
				m_target = value;
				if (DEBUG) Debug.Log("setting target: " + m_target);
				RequestStateChange(FollowerState.Approaching);
			}
			else
			{
				if (DEBUG) Debug.Log("setting target to NULL");
				Reset();
			}
		} 
	}
	
	[HideInInspector]
	AnimationQueue anim;	
	
	public void Start()
	{
		if (target != null)
		{
			this.transform.LookAt(target.gameObject.transform);
		}
		anim = GetComponent<AnimationQueue>();
	}
	
	public void Update()
	{
		// Requested changes take effect at the start of the next Update.
		if (state != nextState)
		{
			ApplyState();
		}

		// approaching animation finished? Queue it again
		if (state == FollowerState.Approaching && anim.IsAnimationComplete())
		{
            anim.ClearQueue();
            anim.StopAnimation();
			anim.QueueAnimationSet(target.animQueueSetIdApproach);
		}

		// approaching animation? Follow the target
		if (state == FollowerState.Approaching)
			FollowTarget();

		// idle-in/loop animation? Follow the target's rotation
		if (state == FollowerState.IdleIn || state == FollowerState.IdleLoop)
		{
			if (target != null && target.useRotation)
			{
				if (DEBUG)
					Debug.Log(this.transform.eulerAngles + "->" + target.rotation);
				this.transform.eulerAngles = target.rotation;
			}
		}		
	}

	public void Reset()
	{
		state = FollowerState.WaitingForTarget;
		nextState = FollowerState.WaitingForTarget;
	}
	
	void RequestStateChange(FollowerState _newState)
	{
		nextState = _newState;
	}
	
    /// <summary>
    /// Animations must get all sync'ed up before applying the next state, since some animations have a straight update process.
    /// It is save to say that state and nextState can't be the same after a finished ApplyState() loop.
    /// </summary>
	void ApplyState()
	{
		bool skippedAni = false;
        // Leaving Approaching skips the current clip so the next state need not wait for it.
        if (nextState != state && state == FollowerState.Approaching)
		{
			anim.SkipAnimation();
			skippedAni = true;
		}

        // IDLE_IN_LOOP special case: we might already be at the target when approaching is requested
        // in this case we are allowed to enter idle in directly
		if (nextState == FollowerState.Approaching && IsAtTarget())
        {
            state = FollowerState.Approaching;
            nextState = FollowerState.IdleIn;
            ApplyState();
            return;
        }
            

		// dont apply new state if an animation is currently active
		bool isAniPlaying = !anim.IsAnimationComplete();
		// Otherwise a pending change waits until the current clip is done and is retried every
		// frame.
		if (isAniPlaying && !skippedAni)
			return;

        if (DEBUG)
            Debug.Log("applying follower state: " + state + " -> " + nextState);

		FollowerState newState = nextState;
		switch (newState)
		{
			case FollowerState.Approaching:
				anim.QueueAnimationSet(target.animQueueSetIdApproach);
				break;
			
			case FollowerState.IdleIn:
				
				// IdleIn is only entered from Approaching. Returning leaves nextState pending.
				if (state != FollowerState.Approaching)
					return;

				// No in-set: treat IdleIn as done and apply IdleLoop at once.
				if (target.animQueueSetIdIn == string.Empty)
				{
					state = FollowerState.IdleIn;
					nextState = FollowerState.IdleLoop;
					ApplyState();
					return;
				}
				else
				{
					anim.QueueAnimationSet(target.animQueueSetIdIn);
					// After queuing, nextState points at the following phase, so it moves on as
					// soon as the clips finish.
					nextState = FollowerState.IdleLoop;
					break;
				}
				
			case FollowerState.IdleLoop:

				if (state != FollowerState.IdleIn)
				{
					Debug.LogWarning("can only go to idle-loop from idle-in");
					return;
				}

				// No loop-set: skip loop and out and go back to waiting.
				if (target.animQueueSetIdLoop == string.Empty)
				{
					nextState = FollowerState.WaitingForTarget;
					ApplyState();
					return;
				}
				else
				{
					QueueLoopAni();
					nextState = FollowerState.IdleOut;
					break;
				}
				
			case FollowerState.IdleOut:
				
				if (state != FollowerState.IdleLoop)
				{
					Debug.LogWarning("not in loop state (cannot enter idle-out state)");
					return;
				}
				
				// No out-set: go straight back to waiting.
				if (target.animQueueSetIdOut == string.Empty)
				{
					nextState = FollowerState.WaitingForTarget;
					ApplyState();
					return;
				}
				else
				{
					anim.QueueAnimationSet(target.animQueueSetIdOut);
					nextState = FollowerState.WaitingForTarget;
					break;
				}

			case FollowerState.WaitingForTarget:
				break;
		}
		state = newState;
	}
	
	void FollowTarget()
	{
		// trailer object was perhaps destroyed
		if (target == null || !target.gameObject.active)
		{
			Debug.LogWarning("no target to follow");
			return;
		}
		
		// do we have to stop at last?
		if (IsAtTarget())
		{
			if (DEBUG)
				print("reached target");
			RequestStateChange(FollowerState.IdleIn);
		}
		else
		{
			// look at target
			this.transform.LookAt(target.gameObject.transform);

			// dont rotate on x axis (e.g. only when target height is different)
			Vector3 tmp = this.transform.eulerAngles;
			// Zeroes pitch and roll so only the turn around y remains.
			tmp.x = 0;
			tmp.z = 0;
			this.transform.eulerAngles = tmp;
			
			// make sure y value does not change - we never want to touch the floor please
			Vector3 targetPos = target.gameObject.transform.position;
            
            if (moveOnPlane)
            {
				targetPos.y = this.transform.position.y;
            }
			
			// The factor 30 makes moveSpeed a per-frame step at 30 fps. Speed 0.1 covers 3 units per
			// second of game time.
			Vector3 newPos = Vector3.MoveTowards(this.transform.position, targetPos, target.moveSpeed * Time.deltaTime * 30.0f);
			SetPos(newPos);
		}		
	}

	void SetPos(Vector3 pos)
	{
        // With moveOnPlane the height never changes, even when a target sits higher or lower.
        if (moveOnPlane)
        {
            pos.y = this.transform.position.y;
        }
    
		this.transform.position = pos;
	}
	
	/// <summary>
	/// FollowTarget turns the follower to face the target, then it is placed on the target and
	/// approaching is requested, which at the target goes on to IdleIn.
	/// </summary>
	public void TeleportNow()
	{
		FollowTarget();
		SetPos(target.gameObject.transform.position);
		RequestStateChange(FollowerState.Approaching);
	}

	public bool NeedsNewTarget()
	{
		// True only when waiting with no change pending.
		return state == FollowerState.WaitingForTarget && state == nextState;
	}

	public bool IsAtTarget()
	{
		Vector3 targetPos = target.gameObject.transform.position;
		// With moveOnPlane the height difference is ignored in the distance.
		if (moveOnPlane)
		{
			targetPos.y = this.transform.position.y;
		}
		float distance = Vector3.Distance(targetPos, this.transform.position);

		if (DEBUG)
			Debug.Log(distance);

		return (distance <= target.stopDistance);
	}

	void QueueLoopAni()
	{

		// The loop set is queued loopCount times. Zero or less queues nothing.
		for (int i = 0; i < target.loopCount; ++i)
			anim.QueueAnimationSet(target.animQueueSetIdLoop);
	}
}

public enum FollowerState
{
	WaitingForTarget,
	Approaching,
	IdleIn,
	IdleLoop,
	IdleOut
}
