/*
 * Creates, tracks and removes the animals placed in boxes. CreateAnimal takes an index into
 * animalPrefabs and finds the first free box for that variation's animal type. It then
 * instantiates the variation's base prefab, copies the variation onto it, gives it the next id and
 * links animal and box both ways before adding it to animals. CreateRandomAnimalByType draws that
 * index from the prefabIds of matching variations, so each variation's prefabId has to equal its
 * position in animalPrefabs. RemoveAnimal and ClearBoxes undo the box links, and the allowed types
 * are the union of the standard and premium arrays.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalFactory : MonoBehaviour
{
    /// <summary>
    /// Searched in array order by GetNextFreeBox, so the earliest free box of a type is always
    /// filled first.
    /// </summary>
    public AnimalBox[]                      boxes;
    public AnimalVariation[]                animalPrefabs;
    public AnimalType[]                     animalTypes;
    public AnimalType[]                     allowedStandardTypes;
    public AnimalType[]                     allowedPremiumTypes;
    /// <summary>
    /// Next id to hand out; CreateAnimal post-increments it, so with a value of 5 the new animal
    /// gets id 5 and the field becomes 6.
    /// </summary>
    public int                              maxAnimalId;
    /// <summary>
    /// When true, a prefab already present in animals can still be picked at random, giving
    /// duplicates of the same variation.
    /// </summary>
    public bool                             allowClones = true;

    /// <summary>
    /// Live animals in creation order; RemoveAnimal and ClearBoxes are the only places that shrink
    /// it.
    /// </summary>
    public List<Animal>                     animals = new List<Animal>();

    /// <summary>
    /// Empties every box first and then drops all tracked animals, so no box keeps pointing at an
    /// animal the list has forgotten.
    /// </summary>
    public void ClearBoxes()
    {
        for(int i=0; i<boxes.Length; ++i)
            boxes[i].Clear();

        animals.Clear();
    }

    public Animal CreateAnimal(int _prefabId)
    {
        // Out-of-range ids, including -1, are rejected here with null instead of throwing on the
        // array access.
        if(_prefabId < 0 || _prefabId >= animalPrefabs.Length)
        {
            Debug.LogError("cannot create animal, prefab id is out of range (looks like the prefab was not found or is not allowed by payment)");
            return null;
        }

        AnimalVariation variation = animalPrefabs[_prefabId];

        AnimalType type = variation.properties.animalType;
        // The free box is looked up before the type check, so a type with no free box returns null
        // without any allowed-type warning.
        AnimalBox box = GetNextFreeBox(type);
        if(box == null)
        {
            Debug.LogWarning("no free box for this animal left.. skipping! (" + type + ")");
            return null;
        }

        // A disallowed type only logs a warning; creation still goes ahead.
        if(!IsTypeAllowed(type))
        {
            Debug.LogWarning("this animal type is not allowed: "+type);
            // no possible action: just do it...
        }

        Animal animal = GameObject.Instantiate(variation.basePrefab) as Animal;
        ItemEnabler.EnableItemsIfPurchased(type);
        variation.CopyToAnimal(animal);

        // Overwrites whatever id the instantiated prefab carried; AnimalSaveData later replaces it
        // with the saved id when loading.
        animal.props.id = maxAnimalId++;
        // Default for freshly created animals; CreateRandomAnimalByType overwrites it with its
        // _includeInDayReport argument.
        animal.props.isNewGuest = true;

        // Animal and box reference each other; RemoveAnimal reaches the box through GetBox, so
        // both sides must be set.
        animal.SetBox(box);
        box.SetAnimal(animal);

        animals.Add(animal);

        Debug.Log("add animal: " + animal);

        return animal;
    }

    /// <summary>
    /// Returns null when no variation of the type qualifies (prefab id -1) or when CreateAnimal
    /// finds no free box.
    /// </summary>
    public Animal CreateRandomAnimalByType(AnimalType _type, bool _includeInDayReport)
    {
        int prefabId = GetRandomAnimalPrefabId(_type);
        Debug.Log("prefabId: " + prefabId + "  type: " + _type);
        if(prefabId == -1)
            return null;

        Animal newAnimal = CreateAnimal(prefabId);
        if(newAnimal != null)
            newAnimal.props.isNewGuest = _includeInDayReport;

        return newAnimal;
    }

    /// <summary>
    /// Returns the first box of the exact type whose IsFree is true, or null when every such box is
    /// taken or none exists.
    /// </summary>
    AnimalBox GetNextFreeBox(AnimalType _type)
    {
        for(int i=0; i<boxes.Length; ++i)
        {
            if(boxes[i].type == _type && boxes[i].IsFree())
            {
               return boxes[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Null entries in boxes are skipped here, unlike in ClearBoxes and GetNextFreeBox.
    /// </summary>
    public void SetBoxCollidersEnabled(bool _enabled)
    {
        for(int i = 0; i<boxes.Length; ++i)
        {
            if(boxes[i] != null)
            boxes[i].SetCollidersEnabled(_enabled);
        }
    }

    /// <summary>
    /// Collects candidate prefabIds and picks one uniformly, or returns -1 if none. Example: three
    /// variations of the type, one already in animals and allowClones false, leaves two candidates,
    /// and Random.Range(0, 2) picks index 0 or 1.
    /// </summary>
    int GetRandomAnimalPrefabId(AnimalType _type)
    {
        List<int> allowed = new List<int>();

        for(int i = 0; i < animalPrefabs.Length; ++i)
        {
            AnimalVariation variation = animalPrefabs[i];

            if(variation.properties.animalType == _type)
            {
                // only use the prefab, if the animal type is allowed
                if(!IsTypeAllowed(_type))
                {
                    // very strange..
                    MonoBehaviour.print("type is not allowed: "+_type);
                    // The check depends only on _type, so either every matching variation is
                    // skipped or none is.
                    continue;
                }

                bool alreadyExists = false;
                // Linear scan comparing prefab ids of the live animals, stopping at the first
                // match.
                for(int j=0; j<animals.Count; ++j)
                {
                    if(variation.prefabId == animals[j].props.prefabId)
                    {
                        MonoBehaviour.print("animal already exists, cannot use prefab with id: " + variation.prefabId);
                        alreadyExists = true;
                        break;
                    }
                }

                if(!alreadyExists || allowClones)
                {
                    allowed.Add(animalPrefabs[i].prefabId);
                }
            }
        }

        if(allowed.Count == 0)
        {
            Debug.LogError("no animal prefab found for type: " + _type);
            return -1;
        }

        // The int overload of Random.Range excludes the upper bound, so the index is always valid
        // for a non-empty list.
        int index = Random.Range(0, allowed.Count);
        return allowed[index];
    }

    /// <summary>
    /// Removes the first animal with the given id and clears its box; an unknown id changes
    /// nothing. The break right after Remove ends the foreach, because continuing to enumerate a
    /// List after modifying it throws InvalidOperationException.
    /// </summary>
    public void RemoveAnimal(int animalId)
    {
        Debug.Log("removing animal: " + animalId);

		foreach(Animal animal in animals)
        {
            if(animalId == animal.props.id)
            {
                animals.Remove(animal);
                animal.GetBox().Clear();
                break;
            }
        }
    }

    /// <summary>
    /// Linear search through the standard types, then the premium types; true on the first match.
    /// </summary>
    public bool IsTypeAllowed(AnimalType _type)
    {
        // this prevents user from chosing pay version animals with another apk... :D
        for(int i=0; i<allowedStandardTypes.Length; ++i)
        {
            if(_type == allowedStandardTypes[i])
                return true;
        }

        for(int i=0; i<allowedPremiumTypes.Length; ++i)
        {
            if(_type == allowedPremiumTypes[i])
                return true;
        }

        return false;
    }

    /// <summary>
    /// Standard types come first, then premium ones; a type listed in both arrays appears twice.
    /// </summary>
    public List<AnimalType> GetAllowedAnimalTypes()
    {
        List<AnimalType> allowedTypes = new List<AnimalType>();
        for(int i=0; i<allowedStandardTypes.Length; ++i)
        {
            allowedTypes.Add(allowedStandardTypes[i]);
        }
        for(int i=0; i<allowedPremiumTypes.Length; ++i)
        {
            allowedTypes.Add(allowedPremiumTypes[i]);
        }
        return allowedTypes;
    }

    /// <summary>
    /// Reads a prefab id from the first UITextField under the caller; int.Parse throws
    /// FormatException on non-numeric text, while out-of-range numbers are rejected by
    /// CreateAnimal.
    /// </summary>
    public void OnCheatAnimal(EventInfo _info)
    {
        UITextField field = _info.caller.GetComponentInChildren<UITextField>();
        int prefabId = int.Parse(field.text);

        CreateAnimal(prefabId);
    }

    /// <summary>
    /// Marks every inventory item as enabled in the savegame and saves before activating items from
    /// the savegame, so the activation reads the state just written.
    /// </summary>
    public void OnCheatItems(EventInfo _info)
    {
        List<Item> items = Inventory.GetItems();
        for(int i=0; i<items.Count; ++i)
        {
            ItemEnabler.EnableItemInSavegame(items[i]);
        }
        Game.Save();

        ItemEnabler.ActivateItemsFromSavegame();
    }
}
