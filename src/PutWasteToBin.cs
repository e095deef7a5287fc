/*
 * Achievement fulfilled when the saved numPutWasteToBin count reaches numBuckets. The name id
 * carries the milestone suffix, so each level gets its own name, while all levels share one
 * description with %s set to the threshold.
 */
using UnityEngine;

public class PutWasteToBin : Achievement 
{
	public int numBuckets = 1;
	
	public override void Init()
	{
		nameLocaId = "AC_WASTE_" + milestone;
		descriptionLocaId = "ACD_WASTE";
	}
	
	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		return saveData.achievementData.numPutWasteToBin >= numBuckets;
	}
	
	public override string GetDescription()
	{
		string description = LocaManager.GetString(descriptionLocaId);
		return description.Replace("%s", numBuckets.ToString());
	}
}
