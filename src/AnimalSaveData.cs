/*
 * Serializable snapshot of one animal. LoadFromAnimal copies the animal's props and the fill of
 * every target in its box. CreateAnimalFromSaveData rebuilds the animal through
 * AnimalFactory.CreateAnimal and writes those values back. The fill array is indexed by target id
 * rather than by list position.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AnimalSaveData
{
    public int                  prefabId;
    public int                  id;
    public bool                 isNewGuest;
    public bool                 checkedToday;
    public bool                 gotSpecialFoodToday;
    public bool                 hasPlayedToday;
    public Properties           properties;

    // targets in animal box
    // use an array instead of a dictionary because it has a nicer serialized format
    public int[] fill;

    /// <summary>
    /// Requires the animal to have a box. Each target id must lie in 0..Count-1 or writing fill[id]
    /// throws, and two targets with the same id overwrite each other's slot.
    /// </summary>
    public void LoadFromAnimal(Animal animal)
    {
        var props               = animal.props;
        this.prefabId           = props.prefabId;
        this.id                 = props.id;
        this.isNewGuest         = props.isNewGuest;
        this.checkedToday       = props.checkedToday;
        this.gotSpecialFoodToday= props.gotSpecialFoodToday;
        this.hasPlayedToday     = props.hasPlayedToday;
        this.properties         = props.properties;

        AnimalBox box           = animal.GetBox();
        List<AnimalTarget> boxTargets = box.GetTargets();
        fill                    = new int[boxTargets.Count];
        for(int j=0; j<boxTargets.Count; ++j)
        {
            int id              = boxTargets[j].id;
            fill[id]            = (boxTargets[j].fill);
        }
    }

    /// <summary>
    /// CreateAnimal places the animal in the first free box of its type and consumes a new id from
    /// maxAnimalId, which the saved id then overwrites. It returns early with only an error log if
    /// no box is free.
    /// </summary>
    public void CreateAnimalFromSaveData()
    {
        // reload animal
        Animal animal = Game.GetAnimalFactory().CreateAnimal(this.prefabId);
        if(animal == null)
        {
            Debug.LogError("could not create animal for prefabId: " + this.prefabId);
            return;
        }

        animal.props.prefabId           = this.prefabId;
        animal.props.id                 = this.id;
        animal.props.isNewGuest         = this.isNewGuest;
        animal.props.checkedToday       = this.checkedToday;
        animal.props.gotSpecialFoodToday= this.gotSpecialFoodToday;
        animal.props.hasPlayedToday     = this.hasPlayedToday;
        animal.props.properties         = this.properties;

        List<AnimalTarget> boxTargets   = animal.GetBox().GetTargets();
        for(int j=0; j<boxTargets.Count; ++j)
        {
            AnimalTarget t              = boxTargets[j];
            // SAVEGAME MIGRATION
            if(t.id < this.fill.Length)
                t.fill                  = this.fill[t.id];
            else
            {
                // Saves made with fewer targets lack an entry here. For example, three saved
                // values and a box with four targets give target id 3 a fill of 0.
                Debug.Log("savegame migration: new animal target starting with fill=0: " + t);
                t.fill                  = 0;
            }

            // Brings each target's animation in line with the restored fill.
            t.PlayFillAni();
        }
    }
}
