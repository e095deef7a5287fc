/*
 * Achievement tied to one animal type, fulfilled when the saved npcMatchedAnimalsCount entry for
 * that type reaches count.
 */
using UnityEngine;

public class SentAnimalsToNpc : Achievement
{
	public AnimalType animalType;
	public int count;
    
	public override void Init()
	{
		// Ids are built from the upper-cased enum name, so a value Foo with milestone 2 gives
		// AC_MATCH_FOO_2.
		string type = animalType.ToString().ToUpper();
		nameLocaId = "AC_MATCH_" + type + "_" + milestone;
		descriptionLocaId = "ACD_MATCH_" + type;
	}
	
	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		// The enum's numeric value indexes the array, so entries follow the enum's order.
		return saveData.npcMatchedAnimalsCount[(int)animalType] >= count;
	}
	
	public override string GetDescription()
	{
		string description = LocaManager.GetString(descriptionLocaId);
		return description.Replace("%s", count.ToString());
	}
}
