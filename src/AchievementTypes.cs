/*
 * Defines the concrete achievements that the popup lists. Each one pairs a threshold field, set
 * per component instance, with one value read from the current save data. Init must run before
 * GetName or GetDescription, since it builds the loca ids. The name id gets the milestone
 * appended, e.g. milestone 3 gives AC_CLEAN_3, while the description id is shared by every
 * milestone and its %s is filled with the threshold. IsFulfilled recomputes from the save on every
 * call, and the completed state lives only in the save's completed list.
 */
using UnityEngine;

public class BuyDeco : Achievement {
	
	//could be used for equipping everything suddenly, no global settings needed
	public int decoAmount = 1;
	
	/// <summary>
	/// Appending the milestone lets several BuyDeco instances, e.g. with thresholds 5 and 10, show
	/// different names while sharing one description text.
	/// </summary>
	public override void Init(){
		nameLocaId			= "AC_BUY_DECO_" + milestone.ToString();
		descriptionLocaId	= "ACD_BUY_DECO";
	}
	
	public override bool IsFulfilled(){
		// If no save is loaded, GetSaveData returns null and the next access throws;
		// GetStateFromSavegame catches that and reports the Default state.
		SaveData sd = Game.GetSaveData();
		 // Each set bit in decoBitmask counts as one owned decoration, e.g. mask 0b1011 gives 3
		 // pieces, which meets a decoAmount of 3 because the test is >=.
		 int pieces = Utils.GetNumberOfSetBits(sd.decoBitmask);
		 return pieces >= decoAmount;
	}

	public override string GetDescription(){
		string parentDescription = LocaManager.GetString(descriptionLocaId);
		// Replace substitutes every %s in the localized text, so a text without %s comes back
		// unchanged.
		return parentDescription.Replace("%s", decoAmount.ToString ());
	}
}

public class CaredDays : Achievement {
	
	//could be used for equipping everything suddenly, no global settings needed
	public int days = 1;
	
	public override void Init(){
		nameLocaId			= "AC_CARE_" + milestone.ToString();
		descriptionLocaId	= "ACD_CARE";
	}
	
	public override bool IsFulfilled(){
		SaveData sd = Game.GetSaveData();
		return sd.achievementData.perfectlyCaredDays >= days;
	}

	public override string GetDescription(){
		string parentDescription = LocaManager.GetString(descriptionLocaId);
		return parentDescription.Replace("%s", days.ToString ());
		
	}
}

public class ChildNpcMatching : Achievement {
	
	//could be used for equipping everything suddenly, no global settings needed
	public int numChildren = 2;
	
	public override void Init(){
		nameLocaId			= "AC_CHILDMATCH_" + milestone.ToString();
		descriptionLocaId	= "ACD_CHILDMATCH";
	}
	
	/// <summary>
	/// numChildren defaults to 2, while most other thresholds here default to 1.
	/// </summary>
	public override bool IsFulfilled(){
		SaveData sd = Game.GetSaveData();
		return sd.achievementData.numSuccessfulChildMatchings >= numChildren;
	}

	public override string GetDescription(){
		string parentDescription = LocaManager.GetString(descriptionLocaId);
		return parentDescription.Replace("%s", numChildren.ToString ());
	}
}

public class CleanupDays : Achievement {
	
	//could be used for equipping everything suddenly, no global settings needed
	public int days = 1;
	
	public override void Init(){
		nameLocaId			= "AC_CLEAN_" + milestone.ToString();
		descriptionLocaId	= "ACD_CLEAN";
	}
	
	public override bool IsFulfilled(){
		SaveData sd = Game.GetSaveData();
		return sd.achievementData.perfectlyCleanedDays >= days;
	}

	public override string GetDescription(){
		string parentDescription = LocaManager.GetString(descriptionLocaId);
		return parentDescription.Replace("%s", days.ToString ());
	}
}

public class FetchWater : Achievement {
	
	//could be used for equipping everything suddenly, no global settings needed
	public int numFetchedWater = 1;
	
	public override void Init(){
		nameLocaId			= "AC_WATER_" + milestone.ToString();
		descriptionLocaId	= "ACD_WATER";
	}
	
	public override bool IsFulfilled(){
		SaveData sd = Game.GetSaveData();
		// The field of the same name on this class is the threshold; the one on achievementData is
		// the counter.
		return sd.achievementData.numFetchedWater >= numFetchedWater;
	}

	public override string GetDescription(){
		string parentDescription = LocaManager.GetString(descriptionLocaId);
		return parentDescription.Replace("%s", numFetchedWater.ToString ());
	}
}

public class HealedAnimals : Achievement {
	
	//could be used for equipping everything suddenly, no global settings needed
	public int numHealed = 1;

	public override void Init(){
		nameLocaId			= "AC_HEALED_" + milestone.ToString();
		descriptionLocaId	= "ACD_HEALED";
	}
	
	public override bool IsFulfilled(){
		SaveData sd = Game.GetSaveData();
		return sd.achievementData.numHealedAnimals >= numHealed;
	}

	public override string GetDescription(){
		string parentDescription = LocaManager.GetString(descriptionLocaId);
		return parentDescription.Replace("%s", numHealed.ToString ());
	}
}

public class NpcMatchingStreak : Achievement {
	
	//could be used for equipping everything suddenly, no global settings needed
	public int numMatchedInARow = 2;
	
	public override void Init(){
		nameLocaId			= "AC_NPC_STREAK_" + milestone.ToString();
		descriptionLocaId	= "ACD_NPC_STREAK";
	}
	
	public override bool IsFulfilled(){
		SaveData sd = Game.GetSaveData();
		// Compares against the best streak rather than npcMatchingStreak, so the achievement stays
		// fulfilled after the current streak breaks.
		return sd.achievementData.bestNpcMatchingStreak >= numMatchedInARow;
	}

	public override string GetDescription(){
		string parentDescription = LocaManager.GetString(descriptionLocaId);
		return parentDescription.Replace("%s", numMatchedInARow.ToString ());
	}
}

public class PlayedDays : Achievement {
	
	//could be used for equipping everything suddenly, no global settings needed
	public int days = 1;
	
	public override void Init(){
		nameLocaId			= "AC_PLAY_DAYS_" + milestone.ToString();
		descriptionLocaId	= "ACD_PLAY_DAYS";
	}
	
	public override bool IsFulfilled(){
		SaveData sd = Game.GetSaveData();
		// Logs both values on every check, which runs each time an element for this achievement is
		// populated.
		Debug.Log("days:" + days + "  savedata day:" + sd.day);
		// Reads the save's own day counter rather than a field of AchievementData.
		return sd.day >= days;
	}

	public override string GetDescription(){
		string parentDescription = LocaManager.GetString(descriptionLocaId);
		return parentDescription.Replace("%s", days.ToString ());
	}
}

public class PlayedOutside : Achievement {
	
	//could be used for equipping everything suddenly, no global settings needed
	public int numPlayedBallGame = 1;
	
	public override void Init(){
		nameLocaId			= "AC_BALLGAME_" + milestone.ToString();
		descriptionLocaId	= "ACD_BALLGAME";
	}
	
	public override bool IsFulfilled(){
		SaveData sd = Game.GetSaveData();
		// As with FetchWater, the class field is the threshold and the achievementData field of
		// the same name is the counter.
		return sd.achievementData.numPlayedBallGame >= numPlayedBallGame;
	}

	public override string GetDescription(){
		string parentDescription = LocaManager.GetString(descriptionLocaId);
		return parentDescription.Replace("%s", numPlayedBallGame.ToString ());
	}
}
