/*
 * Achievement fulfilled once the saved numClickedProf counter reaches numClicks; its description
 * replaces %s with that threshold.
 */
using UnityEngine;

public class ProfClickerAchievement : Achievement
{
	public int numClicks;
	
	public override void Init()
	{
		nameLocaId = "AC_CLICK_PROF";
		descriptionLocaId = "ACD_CLICK_PROF";
	}
	
	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		return saveData.achievementData.numClickedProf >= numClicks;
	}
	
	public override string GetDescription()
	{
		string description = LocaManager.GetString(descriptionLocaId);
		return description.Replace("%s", numClicks.ToString());
	}
}
