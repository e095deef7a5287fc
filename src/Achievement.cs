using System;
using UnityEngine;

public abstract class Achievement: MonoBehaviour {

	/// <summary>
	/// Matched against completedAchievements, so ids must be unique among all achievements.
	/// </summary>
	public 	int 	id;
	public 	string 	comment;
	
	//the number of stars the player gets after completing this achievement
	public int 	starsReward 	= 1;
	
	//level of achievement, starting at 1
	public int 	milestone		= 1;
	
	//the loca id (first part, e.g. AC_BUY_DECO is appended with the number of the goal
	protected 	string nameLocaId;
	protected 	string descriptionLocaId;
	
	//implate now! (e.g. custom achievements do not have those compile time and need to load additional data first)
	public abstract void Init();
	
	//is the achievement fulfilled. NOTICE: this does not reflect any state in the savegame
	public abstract bool IsFulfilled();
	
	//returns the description of the achievement (string might/should contain data like the number of things to be done)
	public abstract string GetDescription();

	//returns the name of the achievement
	public string GetName(){
		return LocaManager.GetString (nameLocaId);
	}
	
	//returns the current state in the game depending on the savegame
	//e.g. if want_to_buy_something is fulfilled since the player has purchased an item, the achievements is in the fulfilled state
	//and can be rewarded
	public AchievementState GetStateFromSavegame(){
		bool fulfilled = false;
		
		// A throwing check is logged and treated as not fulfilled, so one broken achievement does
		// not break the list.
		try{
			fulfilled = IsFulfilled();
		}
		catch(Exception ex){
			Debug.LogError("Exception: " + ex);	
		}
		
		//not fulfilled -> default
		if(fulfilled == false){
			return AchievementState.Default;	
		}
		
		//is fulfilled be not rewarded yet
		int[] completedAchievements = Game.GetSaveData().achievementData.completedAchievements;
		for(int i=0; i<completedAchievements.Length; i++){
			if(completedAchievements[i] == id){
				// Completed needs both fulfilment now and the id being recorded.
				return AchievementState.Completed;	
			}
		}
		
		//else: content needs to be completed first
		return AchievementState.Fulfilled;
	}
}
