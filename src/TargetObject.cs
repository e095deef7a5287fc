using UnityEngine;

/// <summary>
/// stores information that is required for following targets stored in a global object repository
/// </summary>
public class TargetObject : MonoBehaviour
{
	/// <summary>
	/// Step per frame at 30 fps. The follower multiplies it by 30 and by the frame time.
	/// </summary>
	public float moveSpeed = 0.1f;
	public float stopDistance;
	
	public bool useRotation;
	public Vector3 rotation;
	
	public string animQueueSetIdApproach;
	/// <summary>
	/// An empty id makes the follower skip that phase.
	/// </summary>
	public string animQueueSetIdIn;
	public string animQueueSetIdLoop;
	public string animQueueSetIdOut;
	/// <summary>
	/// How many times the loop set plays per visit.
	/// </summary>
	public int loopCount = 1;
}
