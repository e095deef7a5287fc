/*
 * Moves one animal around its box. Each frame it asks its follower whether a new goal is needed
 * and, if so, asks the owning box to pick one. It also sends the animal back to its previous goal
 * when the box reports it heading for a closed door. Targets can only be chosen after SetBox has
 * assigned a box, because SetRandomTarget returns early while box is null. UseItem merges an
 * item's properties into the animal's own.
 */
using UnityEngine;

[RequireComponent(typeof(AnimationQueue))]
public class Animal : MonoBehaviour 
{
	public AnimalProperties props;

	public Texture2D portrait;
	
    TargetFollower follower;
	AnimalBox box = null;

	public void Awake()
	{
        // Reuses a follower already on the object or adds one, so follower is set before Update or
        // SetBox uses it.
        follower = gameObject.GetComponent<TargetFollower>();
        if (follower == null)
        {
            follower = gameObject.AddComponent<TargetFollower>();
        }
	}
	
	public void Update()
	{
		if (follower.NeedsNewTarget())
		{
            if (follower.DEBUG)
            {
                Debug.Log("animal needs new target (animal)");
            }
			SetRandomTarget();
		}
		
		if (box.IsAnimalRunningThroughClosingDoor())
		{
			// Falling back to lastTarget turns the animal away from the door target while the door
			// is closed.
			follower.target = follower.lastTarget;
		}
	}
	
	public AnimalBox GetBox()
	{
		return box;
	}
	
    public void SetBox(AnimalBox _box)
    {
        box= _box;
		
		// Parenting to the box makes the animal follow the box's transform before it is placed at
		// the box's start position.
		transform.parent = box.gameObject.transform;
		
		transform.position = box.GetStartPos();
		
		SetRandomTarget();
		
		// Without camera focus the animal starts with its collider off, the same state
		// AnimalBox.OnTargetLost leaves it in.
		if (box.HasCameraFocus() == false)
		{
			SetColliderEnabled(false);
		}
    }
	
	private void SetRandomTarget()
	{
		if (box == null)
		{
			return;
		}
		
		AnimalTarget target = box.GetNewTarget((AnimalTarget)follower.target);
		// If the box hands back the unchanged Outdoor target, MoveInBox is called on that target
		// before it is reassigned.
		if (follower.target == target && target.type == AnimalTargetType.Outdoor)
		{
			target.MoveInBox();
		}
		
		follower.target = target;
	}
	
	public void UseItem(Item _item)
	{
		props.properties.Apply(_item.template.properties);
		
		print("new animal properties: " + props.properties);
		
		if (_item.template.targetType == AnimalTargetType.SpecialFood)
		{
			props.gotSpecialFoodToday = true;
		}
	}
	
	public void GoToBoxCenter()
	{
		AnimalTarget currentTarget = follower.target as AnimalTarget;
		follower.target =  box.GetNewTarget(currentTarget);
		AnimationQueue ac = GetComponent<AnimationQueue>();
		ac.SkipAnimation();
	}
	
	public void SetToTarget(AnimalTarget _target)
    {
		// The target is assigned before TeleportNow so the teleport uses the new target; Reset
		// runs last.
		follower.target = _target;
		follower.TeleportNow();
		follower.Reset();
    }
	
	public TargetFollower GetFollower()
	{
		return follower;
	}
	
	public void SetColliderEnabled(bool _enabled)
	{
		Collider col = GetComponentInChildren<BoxCollider>();
		col.enabled = _enabled;
	}
}
