using UnityEngine;

public class AchievementElement : MonoBehaviour {
	
	//texts that will be manipulated
	public UITextField nameText;
	public UITextField descriptionText;
	public UITextField starsText;
	
	//ui elements which will be activated or deactivated opening an achievemement' states
	public GUITexture 	iconStar;
	public GUITexture 	bgDefault;
	
	public GUITexture 	iconStarFulfilled;
	public GUITexture 	iconArrow;
	public UIButton		bgFulfilled;
	
	public GUITexture	iconCheckbox;
	public GUITexture	bgCompleted;
	
	//the achievement for this ui element
	private Achievement achievement;

	
	public void Setup(Achievement _a)
	{
		achievement = _a;
		
		// Init must run before Populate because the name and description ids are set there.
		achievement.Init();
		Populate();
	}
	
	//setup data
	public void Populate(){
		
		//depending of the state activate/deactivate the ui
		AchievementState state = achievement.GetStateFromSavegame();
		// Everything is hidden first, then only the parts for the current state are shown again.
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		
		switch(state){
		case AchievementState.Default:
			bgDefault.gameObject.active = true;
			iconStar.gameObject.active = true;
			starsText.gameObject.active = true;
			break;
		
		case AchievementState.Fulfilled:
			bgFulfilled.gameObject.active = true;
			iconStarFulfilled.gameObject.active = true;
			starsText.gameObject.active = true;
			iconArrow.gameObject.active = true;
			break;
			
		case AchievementState.Completed:
			bgCompleted.gameObject.active = true;
			iconCheckbox.gameObject.active = true;
			break;
		}
		
		//kind of a hack -> dont overwrite the star text
		//until we got a clean solution
		if(starsText.gameObject.active){
			starsText.SetText(achievement.starsReward.ToString());
		}
		
		//setup text
		nameText.gameObject.active = true;
		descriptionText.gameObject.active = true;
		nameText.SetText(achievement.GetName());
		descriptionText.SetText(achievement.GetDescription());
	}
	
	//called when the state is set to (step 3) -> complete the achievement, add stars and rebuild the list
	public void OnClicked(EventInfo _info){
		
		// Claiming adds stars and appends the id with no check for an earlier claim of the same
		// id.
		SaveData saveData = Game.GetSaveData();
		
		//add stars as defined in the achievement
		saveData.stars += achievement.starsReward;
		Stars.ShowParticle();
		
		//add the completed achievement to savegame
		int[] oldCompleted 	= saveData.achievementData.completedAchievements;
		// The array is copied into one a slot longer, e.g. three ids become four with the new one
		// last.
		int[] newCompleted	= new int[oldCompleted.Length+1];
		for(int i=0; i<oldCompleted.Length; i++){
			newCompleted[i] = oldCompleted[i];
		}
		newCompleted[newCompleted.Length-1] = achievement.id;
		saveData.achievementData.completedAchievements = newCompleted;
		
		// Saved right away so the stars and completion persist even if the game is quit.
		Game.Save();
		
		//simply re-setup everything
		Populate ();
		SoundPlayer.Instance.Play(SoundPlayer.ESound.mb_feedPompejicat);
	}
}
