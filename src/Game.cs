/*
 * Holds the single save game and the main controllers, and exposes them through static methods
 * backed by the instance assigned in the constructor. The main menu creates or loads a save;
 * LoadSaveGame then calls StartPlaying, which clears the scene and brings up the in-game UI,
 * decorations, saved state and the day cycle. StopPlaying drops the save and returns to the menu,
 * and because ShowMainMenu clears isIngame, Save does nothing until play resumes. Other code reads
 * and changes the save through GetSaveData and persists it with Save.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour {

	public 	MenuController 	menuController; 
	public 	AnimalFactory 	animalFactory;
	public 	DayCycle		dayCycle;
	public  QuestHandler	questHandler;
	
	/// <summary>
	/// File the save is written to; it is replaced by the slot's file name on create and by the
	/// loaded file name on load.
	/// </summary>
	private string currentSaveGameFile = "petworld.sav";
	
	[SerializeField()]
	private SaveData saveGame;

	//singleton
	private static Game instance;
	/// <summary>
	/// Every constructed Game overwrites the static instance, so the static accessors use the last
	/// one built.
	/// </summary>
	public Game(){
		instance = this;
	}
	
	public void Start(){
		//disable fps a bit
		HUDFPS fps = (HUDFPS)FindObjectOfType(typeof(HUDFPS));
		fps.enabled= false;
		
	}
	
	public void Update(){
		Utils.UpdateFingerPos();	
	}
	
	//get savedata from a static context
	public static SaveData GetSaveData(){
		// Returns null with a warning before a save is created or loaded and after UnloadSaveGame,
		// so callers must handle null.
		if(instance == null || instance.saveGame == null){
			Debug.LogWarning ("accessing savedata which is not set yet, or already deleted");
			return null;
		}
		
		return instance.saveGame;
	}
	
	/**
	 * 
	 * RESET GAME STATE
	 * 
	 */
	private static void ResetScene(){
		// StartPlaying and StopPlaying both run this, so each session begins from the same cleared
		// scene.
		MinigameManager.StopGame();
		CameraControl.GetInstance().ResetMoveTarget();
		Inventory.ResetItems();
		instance.animalFactory.ClearBoxes();
		
		DecorationManager.HideAll();
	}

	/**
	 * 
	 * MAIN MENU ACTIONS
	 * 
	 */
	public static void CreateNewSaveGame(SaveGameSlot _slot){
		// Only prepares a fresh save in memory with the slot's file and localized name; nothing is
		// written or started here.
		instance.saveGame 		 = new SaveData();
		instance.currentSaveGameFile = _slot.fileName;
		instance.saveGame.name	 = LocaManager.GetString(_slot.locaId);
	}
	
	public static void SetSaveGameName(string _name){
		instance.saveGame.name = _name;
		// Save returns early while in the main menu, so a rename made there stays in memory only.
		Save ();
	}

	private static void UnloadSaveGame(){
		if(instance.saveGame == null){
			return;
		}
		instance.saveGame = null;
	}

	public static void LoadSaveGame(string _fileName){
		// The current save is dropped first, so GetSaveData returns null while the new one loads.
		UnloadSaveGame();
		print("loading savegame");
		SaveData data =  (SaveData)SaveGameManager.LoadSaveGame(_fileName, typeof(SaveData));
		
		// The loaded object becomes the current save, and its file name becomes the target of
		// later Save calls.
		instance.saveGame = data;
		instance.currentSaveGameFile = _fileName;
		
		print ("savegame: " + data);
		StartPlaying();
	}
	
	
	public static void Save(){
		//dont save if we are in the mainmenu
		if(instance.menuController.isIngame == false){ 
			Debug.Log ("cannot save game because we are no longer in the game");
			return;
		}
		
		if(instance.saveGame != null){
			Debug.LogWarning ("autosaving game");
			SaveGameManager.WriteSaveGame(instance.saveGame, instance.currentSaveGameFile);	
		}
		else{
			Debug.LogError ("cannot save without savegame (probably in main menu?)");	
		}
	}
	
	public static void StartPlaying(){
		// The scene reset comes first so that state left from a previous session is cleared before
		// the save is applied.
		ResetScene();

		//activate or create everything that is needed ingame
		GetQuestHandler().gameObject.active = true;
		
		//make sure we see the ingame menu items
		instance.menuController.ShowInGameUi();
		
		//update types we own to get info who we can talk to
		UpdatePremiumAnimalTypes();
		
		//initiallize deco
		DecorationManager.OnGameStarted();
		
		//since playing starts when we load a portion of persistent data, the rest should also be set
		GetSaveData().ApplySaveData();
		
		//start the daytime
		GetDayCycle().gameObject.active = true;
		// The day cycle starts last, after the saved state is applied, and its end-of-day trigger
		// is enabled along with it.
		GetDayCycle().StartCounting();
		GetDayCycle().endDayTrigger.gameObject.SetActiveRecursively(true);
		AtmoSoundPlayer.SetEnabled(true);
	}

	public static void StopPlaying(){
		AtmoSoundPlayer.SetEnabled(false);
		// Unloading before ShowMainMenu and ResetScene means anything that reads the save during
		// the teardown gets null.
		UnloadSaveGame();
		instance.menuController.ShowMainMenu();
		ResetScene();

		//deactivate/delete everything ingame
		GetQuestHandler().gameObject.active = false;
		
		DayCycle dayCycle = GetDayCycle();
		dayCycle.gameObject.active = false;
		dayCycle.endDayTrigger.gameObject.SetActiveRecursively(false);
		dayCycle.RemoveNpc();
	}

	public static void SetShelfsEnabled(bool _enabled){
		// The container is looked up by name on each call; if it is absent nothing changes, and
		// only BoxCollider children are toggled.
		GameObject shelfContainer = GameObject.Find("ShelfContainer");
		if(shelfContainer != null){
			Collider[] colliders = shelfContainer.GetComponentsInChildren<BoxCollider>();
			for(int i=0; i<colliders.Length; ++i){
				colliders[i].enabled = _enabled;
			}
		}
	}
	

	//update the animals we can purchase in the shop
	private static void UpdatePremiumAnimalTypes(){
		// Premium types are every factory type not found in allowedStandardTypes, e.g. types [A,
		// B, C] with standard [A] give premium [B, C].
		List<AnimalType> premiumAnimalTypes = new List<AnimalType>();
		
		AnimalFactory animalFactory = GetAnimalFactory();
		for(int i=0; i<animalFactory.animalTypes.Length; ++i){
			bool productAvailable = IsProductAvailable(animalFactory.animalTypes[i]);
			Debug.Log ("product available by shop (" + animalFactory.animalTypes[i] + "): " + productAvailable);
			if(productAvailable){
				premiumAnimalTypes.Add(animalFactory.animalTypes[i]);
			}
		}
		
		GetAnimalFactory().allowedPremiumTypes = premiumAnimalTypes.ToArray();
	}
	
	private static bool IsProductAvailable(AnimalType type){
		// A linear search; a type counts as available exactly when it is not one of the standard
		// types.
		AnimalType[] standardTypes = GetAnimalFactory().allowedStandardTypes;
		for(int i=0; i<standardTypes.Length; ++i){
			if(standardTypes[i] == type){
				return false;	
			}
		}
		
		return true;
	}

	/**
	 * 
	 * GET CONTROLLERS FROM STATIC CONTEXT
	 * 
	 */
	public static AnimalFactory GetAnimalFactory(){
		return instance.animalFactory;
	}

	public static DayCycle GetDayCycle(){
		return instance.dayCycle;
	}
	
	public static QuestHandler GetQuestHandler(){
		return instance.questHandler;
	}

	public static MenuController GetMenuController(){
		return instance.menuController;
	}
	
	public void RestorePurchases(){
		// ReopenIfAlreadyPresent rebuilds a shop popup that is already open before the store's
		// restoreNow flag is set.
		GetMenuController().ShowPopup(PopupType.Shop, PopupBehavior.ReopenIfAlreadyPresent);
		RenvefenStore.restoreNow = true;
	}
}
