/*
 * Matches an item dropped on the outdoor zone to the nearest animal among the boxes registered
 * through AddBox, and starts the outdoor play minigame only if the animal's type equals the item's
 * and the item is a Play item. Any failed check sends the item back to the inventory with the
 * invalid sound. Boxes not yet added are never considered.
 */
using UnityEngine;
using System.Collections.Generic;

public class OutdoorArea : MonoBehaviour
{
    /// <summary>
    /// Only a strictly smaller distance replaces the current pick, so on a tie the box added first
    /// wins.
    /// </summary>
    List<AnimalBox> boxes = new List<AnimalBox>();
    
    public void AddBox(AnimalBox _box)
    {
        boxes.Add(_box);
    }
    
    public void OnItemDropped(Item _item)
    {
        MonoBehaviour.print("dropped item on animal dropzone");

        // An animal that is walking to a non-outdoor target is skipped, so it cannot be picked for
        // outdoor play.
        Animal animal           = FindClosestAnimal(_item.GetWorldSpacePos());
        if(animal == null)
        {
            OnCannotStartGame(_item, "cannot start minigame (no animal found)");
            return;
        }

        AnimalType itemType     = _item.template.properties.animalType;
        AnimalType animalType   = animal.props.properties.animalType;
        // Unlike drops inside a box, AnimalType.All is not accepted here.
        if(itemType != animalType)
        {
            OnCannotStartGame(_item, "this animal type cannot be used here");
            return;
        }

        if(_item.template.targetType != AnimalTargetType.Play)
        {
            OnCannotStartGame(_item, "this is not a play item");
            return;
        }

        MinigameManager.StartGame(MinigameType.PlayOutdoor, animal, _item, this);
    }

    /// <summary>
    /// The item goes back to the inventory here, so a refused drop never leaves it lying in the
    /// zone.
    /// </summary>
    void OnCannotStartGame(Item _item, string _reason)
    {
        _item.SetItemState(ItemState.InventoryItem);
        SoundPlayer.Instance.Play(SoundPlayer.ESound.Invalid);
        Debug.LogWarning(_reason);
    }

    public Animal FindClosestAnimal(Vector3 _pos)
    {
        Animal resAnimal = null;
        // Animals further away than this limit are never found.
        float resDistance = 99999f;

        for(int i=0; i<boxes.Count; ++i)
        {
            Animal animal = boxes[i].GetAnimal();

            if(animal == null)
                continue;

            AnimalTarget target = (AnimalTarget)animal.GetFollower().target;
            // An animal with no follower target is still a candidate.
            if(target != null)
            {
                if(target.type != AnimalTargetType.Outdoor && target.type != AnimalTargetType.Play)
                    continue;
            }

            float dist              = Vector3.Distance(_pos, animal.transform.position);
            if(dist < resDistance)
            {
                resDistance         = dist;
                resAnimal           = animal;
            }
        }

        return resAnimal;
    }
}
