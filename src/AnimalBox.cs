/*
 * Owns one animal and the list of walk targets in and around its enclosure, and decides the
 * animal's next target from the door state and camera focus. Targets arrive through AddTarget.
 * SetAnimal copies the animal's walk or run speed onto every target, shows its name and board, and
 * calls Reset. Reset resets all targets, closes the door and puts the animal on the Pose target.
 * The animal calls GetNewTarget whenever its follower needs a goal. OnIsTarget and OnTargetLost
 * switch the animal's collider and audio, and losing focus also saves the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimalBox : MonoBehaviour 
{
	[HideInInspector]
	public UITextField nameText;

	[HideInInspector]
	public Transform startPos;

	[HideInInspector]
	public InspectionBoard board;

	public AnimalType type;
	
	public OutdoorArea outdoorArea;
		
	Animal animal;
			
	Door door;

	public Camera strokeCamera;
	
	/// <summary>
	/// Searched in insertion order, so GetTargetByType returns the first registered target of a
	/// type.
	/// </summary>
	List<AnimalTarget> targets = new List<AnimalTarget>();

	public void Awake()
	{
		// The door is optional; the box registers itself with an outdoor area only if one is
		// assigned.
		door = GetComponentInChildren<Door>();
		
		if (outdoorArea != null)
		{
			outdoorArea.AddBox(this);
		}
	}
	
    public void SetAnimal(Animal _animal)
    {
        animal = _animal;
		
		// Speeds are set first because SetTargetMoveSpeeds reads animal.props, and the targets
		// carry them before Reset places the animal.
		SetTargetMoveSpeeds();
        
		nameText.SetLocalizedText(animal.props.nameLocaId);		
		Reset();
        
		board.gameObject.SetActiveRecursively(true);
    }

	public Animal GetAnimal()
	{
		return animal;
	}
	
	public void Clear()
	{
		if (animal != null)
		{
			GameObject.Destroy(animal.gameObject);
			animal = null;
			nameText.SetText(String.Empty);
		}
		
		board.gameObject.SetActiveRecursively(false);
		Reset();
	}
	
	public void Reset()
	{
		foreach (AnimalTarget target in targets)
		{
			target.Reset();
		}
		
		if (door != null)
		{
			// A door that was open plays its closing animation; a door already closed gets SkipAni
			// called on it.
			bool wasOpen = door.GetOpen();
			
			door.SetOpen(false);
			if (wasOpen == false)
			{
				door.SkipAni();
			}
		}
		
		// Only a box holding an animal teleports it to the Pose target.
		if (IsFree() == false)
		{
			AnimalTarget target = GetTargetByType(AnimalTargetType.Pose);
			animal.SetToTarget(target);
		}
	}
    
    public Vector3 GetStartPos()
    {
		if (startPos == null)
		{
			Debug.Log("warning: startpos is not set, " + 
				"using animalbox transform for start position");
			return gameObject.transform.position;
		}
		
        return startPos.position;
    }
	
	public bool IsFree()
	{
		return animal == null;
	}

	private AnimalTarget GetRandomTarget()
	{		
		// Integer Random.Range excludes the upper bound, so the index runs from 0 to Count-1; this
		// needs at least one registered target.
		int random = UnityEngine.Random.Range(0, targets.Count);
		return targets[random];
	}
	
	/// <summary>
	/// Picks a target in priority order: keep an unreached Door target, keep outdoor animals
	/// outside while the door is closed, then Pose under camera focus, Outdoor with the door open,
	/// or else a random target. Door crossings are then routed through the Door target. Example:
	/// from an inside target, with the door open and no focus, the Outdoor result becomes the Door
	/// target, so the animal walks to the door first.
	/// </summary>
	public AnimalTarget GetNewTarget(AnimalTarget _currentTarget)
	{
		AnimalTarget result = null;
				
		// A box without a door behaves as if its door is closed.
		bool doorIsOpen = (door == null) ? false : door.GetOpen();
		
		if (_currentTarget == null)
		{
			// A null current target is treated as standing at Pose.
			_currentTarget = GetTargetByType(AnimalTargetType.Pose);
		}
		
		// While the animal is still on its way to the door, it keeps that target so it doesn't
		// stop in the doorway.
		if (_currentTarget.type == AnimalTargetType.Door && 
			animal.GetFollower().IsAtTarget() == false)
		{
			Debug.Log("cannot change target if target is door");
			return _currentTarget;
		}
		
		// door is closed and animal is outside
		// wants to go somewere else --> just recede further from window
		if (doorIsOpen == false && _currentTarget.type == AnimalTargetType.Outdoor)
		{
			// Another Outdoor lookup returns the first Outdoor target again, so the animal stays
			// outside.
			return GetTargetByType(AnimalTargetType.Outdoor);
		}
		
		// animal should walk to camera target (stroke, leckerly, ...)
		if (HasCameraFocus())
		{
			result = GetTargetByType(AnimalTargetType.Pose);
		}
		else if (doorIsOpen)
		{
			result = GetTargetByType(AnimalTargetType.Outdoor);
		}
		// animal can choose any target in box, no restrictions
		else
		{
			result = GetRandomTarget();
		}

		// animal should not go to the stroke brush target as random target
		if (result.type == AnimalTargetType.SpecialFood
			|| result.type == AnimalTargetType.StrokeBrush)
		{
			// SpecialFood is reached only when AnimalDropHandler assigns it directly, never from
			// this selection.
			result = GetTargetByType(AnimalTargetType.Pose);
		}
		
		// Crossing from outside inward goes through the Door target if the door is open; otherwise
		// the animal stays at the Outdoor target.
		if (IsAccessingDoorFromOutside(_currentTarget, result))
		{
			if (doorIsOpen)
			{
				result = GetTargetByType(AnimalTargetType.Door);
			}
			else
			{
				result = GetTargetByType(AnimalTargetType.Outdoor);
			}
		}
		
		// The same rule in the other direction, where a closed door sends the animal to Pose
		// instead.
		if (IsAccessingDoorFromInside(_currentTarget, result))
		{
			if (doorIsOpen)
			{
				result = GetTargetByType(AnimalTargetType.Door);
			}
			else
			{
				result = GetTargetByType(AnimalTargetType.Pose);
			}
		}
		
		return result;
	}
	
	public bool IsAnimalRunningThroughClosingDoor()
	{
		if (animal == null || door == null)
		{
			return false;
		}
		
		TargetFollower follower = animal.GetFollower();
		
		AnimalTarget doorTarget = GetTargetByType(AnimalTargetType.Door);
		// True only when the door is shut and the follower still targets the Door target.
		bool runningInto = door.GetOpen() == false && follower.target == doorTarget;
        if (runningInto)
        {
            Debug.LogWarning("animal is about to run through a closing door");
        }
		
		return runningInto;
	}
	
	public void AddTarget(AnimalTarget _target)
	{
		targets.Add(_target);
	}
	
	public AnimalTarget GetTargetByType(AnimalTargetType _type)
	{
		for (int i = 0; i < targets.Count; i++)
		{
			if (targets[i].type == _type)
			{
				return targets[i];
			}
		}
		
		// Returns null when no target of that type exists; OnItemDropped checks for this case.
		Debug.LogError("no target found!");
		return null;
	}
	
	bool IsAccessingDoorFromOutside(AnimalTarget _currentTarget, AnimalTarget _result) 
	{
		return _currentTarget.IsOutside()
			&& (_result.IsInside() || _result.IsDoor());
	}
	
	bool IsAccessingDoorFromInside(AnimalTarget _currentTarget, AnimalTarget _result) 
	{
		return _currentTarget.IsInside()
			&& (_result.IsOutside() || _result.IsDoor());
	}
	
    public bool HasCameraFocus()
    {
        CameraControl cc = CameraControl.GetInstance();
        CameraTarget current = cc.currentTarget;
        CameraTarget next = cc.nextTarget;

        // Focus counts when the camera's current or next target is this box, or when either uses
        // the stroke camera.
        bool currentTargetIsBox = gameObject == current.gameObject;
        bool nextTargetIsBox = next != null && gameObject == next.gameObject;
        bool currentTargetIsStrokeCam = strokeCamera == current.targetCamera
            || (next != null && strokeCamera == next.targetCamera);
        // Without this check, a null strokeCamera would equal a null targetCamera and wrongly
        // report focus.
        currentTargetIsStrokeCam = currentTargetIsStrokeCam && strokeCamera != null;

        return currentTargetIsBox || nextTargetIsBox || currentTargetIsStrokeCam;
    }
	
	public void SetCollidersEnabled(bool _enabled)
	{
		Collider[] colliders = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach(Collider col in colliders)
		{
			col.enabled = _enabled;
		}
	}
	
	void SetTargetMoveSpeeds()
	{
		for (int i = 0; i < targets.Count; i++)
		{
			AnimalTarget target = targets[i];
			
			// Targets flagged runInsteadOfWalk get the animal's runSpeed and all others get its
			// walkSpeed.
			if (target.runInsteadOfWalk)
			{
				target.moveSpeed = animal.props.runSpeed;
			}
			else
			{
				target.moveSpeed = animal.props.walkSpeed;
			}
		}
	}
	
	public List<AnimalTarget>  GetTargets()
	{
		// Returns the box's own list, not a copy, so callers' changes affect target selection.
		return targets;
	}
	
	public void OnItemDropped(Item _item)
	{
		if (!HasCameraFocus())
		{
            // Without focus the item goes back to the inventory.
            Debug.LogWarning("cannot drop item in box which does not have the camera focus");

			_item.SetItemState(ItemState.InventoryItem);
			return;
		}		
		
		// The item's targetType chooses which target in the box receives it.
		AnimalTarget target = GetTargetByType(_item.template.targetType);
		
		if (target == null)
		{
            Debug.LogError("there is no suitable target in this box: " + _item.template.targetType);

			_item.SetItemState(ItemState.InventoryItem);
            SoundPlayer.Instance.Play(SoundPlayer.ESound.SplatSound);
			return;
		}
        else
        {
            target.OnItemDroppedOnBox(_item);
        }
	}
	
	public void OnIsTarget()
	{
		if (animal != null)
		{
			// Each focus gain adds a fresh AudioSource with linear rolloff between 5 and 10 units;
			// OnTargetLost removes it again through animal.audio.
			AudioSource source = animal.gameObject.AddComponent<AudioSource>();
			source.rolloffMode = AudioRolloffMode.Linear;
			source.minDistance = 5;
			source.maxDistance = 10;
						
			animal.GoToBoxCenter();
			animal.SetColliderEnabled(true);
		}
	}
	
	public void OnTargetLost()
	{
		if (animal != null)
		{
			animal.SetColliderEnabled(false);
			
			// destroy audio component to stop animal sounds
			if (animal.audio != null)
			{
				GameObject.Destroy(animal.audio);
			}
		}
		
		// Saves on every focus loss, even for an empty box.
		Game.Save();
	}
}
