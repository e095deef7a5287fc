/*
 * Achievement fulfilled when the saved total stroke distance, a float, reaches strokeDistance. The
 * name id carries the milestone, and the description gets %s replaced with the threshold.
 */
using UnityEngine;

public class StrokeMeter : Achievement 
{
	public int strokeDistance = 10;
	
	public override void Init()
	{
		nameLocaId = "AC_STROKE_" + milestone;
		descriptionLocaId = "ACD_STROKE";
	}
	
	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		
		float distance = saveData.achievementData.totalStrokeDistance;
		
		Debug.Log("total stroke distance: " + distance);
		
		// The int threshold is converted to float, so a distance of 9.99 fails a threshold of 10.
		return distance >= strokeDistance;
	}
	
	public override string GetDescription()
	{
		string description = LocaManager.GetString(descriptionLocaId);
		return description.Replace("%s", strokeDistance.ToString());
	}
}
