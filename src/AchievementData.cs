using UnityEngine;
using System;

//this structure stores all information so that achievements can be checked easily
[System.Serializable]
public class AchievementData {
	
	//number of perfect days in a row 
	public int perfectlyCleanedDays = 0;
	public int perfectlyCaredDays 	= 0;
	
	//number of animals that have been healed
	public int numHealedAnimals 	= 0;
	
	//stroke distance the player has done (sum of all movements)
	public float totalStrokeDistance= 0f;
	
	//matching streak counter
	public int npcMatchingStreak	= 0;
	public int bestNpcMatchingStreak= 0;
	
	//the number of children the player could find
	public int numSuccessfulChildMatchings = 0;
	
	//settings to count successful npc matchings
	public static float perfectAnimalResult	= 0.99f;
	public static int childAge				= 10;
	
	//count the number of balls catched
	public int numPlayedBallGame 	= 0;
	
	public int numFetchedWater		= 0;
	public int numPutWasteToBin		= 0;
	public int numClickedProf		= 0;
	
	//completed achievements
	public int[] completedAchievements = new int[0];
}
