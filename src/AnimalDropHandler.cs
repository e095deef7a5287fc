/*
 * Handles items dropped straight onto an animal. Items meant for another target type go to the
 * box, and items for a different animal type are refused with a splat sound. A SpecialFood item is
 * used only when the animal has reached its Pose or SpecialFood target; the animal is then sent to
 * the box's SpecialFood target and the item's properties are applied.
 */
using UnityEngine;

public class AnimalDropHandler : MonoBehaviour 
{
	public AnimalTargetType targetType;
	
	Animal animal;
		
	public void Awake()
	{
		animal = GetComponent<Animal>();
	}
	
	public void OnItemDropped(Item _item)
	{
		// The item returns to the inventory state first, on every path below.
		_item.SetItemState(ItemState.InventoryItem);
				
		if (_item.template.targetType != targetType)
		{
			animal.GetBox().OnItemDropped(_item);
			return;
		}
		
		AnimalType itemForAnimalType = _item.template.properties.animalType;
		AnimalType animalType =  animal.props.properties.animalType;

		if (itemForAnimalType != animalType)
		{
			print("item dropped on animal is not for this animal type");
            SoundPlayer.Instance.Play(SoundPlayer.ESound.SplatSound);
			return;
		}
		
		AnimalTarget currentTarget = animal.GetFollower().target as AnimalTarget;		
		
		bool validTarget = currentTarget != null
			&& (currentTarget.type == AnimalTargetType.Pose || currentTarget.type == AnimalTargetType.SpecialFood) ;
		
		// The animal must have a valid target and also have arrived at it.
		if (!validTarget || ! animal.GetFollower().IsAtTarget()  )
		{
			print("leckerli can only be used when the animal is on the pose target");
			return;
		}				
		
		switch (targetType)
		{
		case AnimalTargetType.SpecialFood:
			{
				print("setting leckerli target");
				
				AnimalBox box = animal.GetBox();
				AnimalTarget target = box.GetTargetByType(targetType);
				// Skipping the current animation lets the animal start walking to the food at
				// once.
				animal.GetFollower().target = target;
				
				AnimationQueue ac = animal.GetComponent<AnimationQueue>();
				ac.SkipAnimation();
				
				print("YUMMY!! (special food)");
				animal.UseItem(_item);
				break;
			}
		default:
			Debug.LogWarning("animal drop handler does not support this");
			break;
		}
			
	}
}
