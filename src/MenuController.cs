using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {

	//cameras (should we save those refs and move the camera on demand?)
	public FixedCamera menuCamera;

	//main parts of the ui
	public GameObject uiMenu;
	public GameObject uiIngame;
	public GameObject uiPopups;
	
	public GameObject inventory;

	//current active popup
	private Popup popup;

	//singleton
	private static MenuController instance;

	/// <summary>
	/// Static ClosePopup reads this instance, so only one MenuController may exist.
	/// </summary>
	public MenuController(){
		instance = this;
	}

	//is the player ingame or in the menu
	public bool isIngame;
	
	//music settings
	public AudioClip music;
	public float musicFadeDuration	= 1.0f;
	public float musicVolume		= 1.0f;
	private GameObject musicObject;

	//first time initialization
	public void Start(){
		InitMusic();
		
		//pet world ui starts always in its main menu
		ShowMainMenu();
		
		//and the camera showing the main menu
		menuCamera.Activate(FixedCameraTransition.Fade);
	}
	
	
	private void InitMusic(){
		// Created once and parented to this controller; with no clip assigned, all music fading is
		// skipped.
		if(music != null && null == musicObject){
			musicObject = new GameObject("_MainMenuMusic");
			musicObject.transform.parent = transform;
			musicObject.AddComponent<AudioSource>();
			musicObject.audio.loop = true;
			musicObject.audio.clip = music;
			musicObject.audio.volume = musicVolume;
		}
	}
	
	/* EVENT HANDLER */
	public void OnUpdateMenu(EventInfo _info){	
		// Buttons are routed by their GameObject name, so renaming a button in the scene silently
		// hits the default case.
		GameObject buttonObj 	= _info.caller.gameObject;
		string buttonName		= buttonObj.name;
		switch(buttonName){
			case "PlayButton":
				ShowPopup(PopupType.LoadAndSave);
				break;
				
		case "BackToMenuButton":
			print ("back to main menu clicked");
			// Stopping already shows the main menu popup, so the next request is skipped as
			// already present.
			Game.StopPlaying();
			ShowPopup(PopupType.MainMenu);
			break;
			
		case "HelpButton":
			ShowPopup(PopupType.HelpPopup);
			break;
			
		case "ShopButton":
			ShowPopup(PopupType.Shop);
			break;
			
		case "IngameMenuButton":
			// Saves before the menu opens or closes, so every toggle of this button writes the
			// slot.
			Game.Save();
			ShowPopup(PopupType.IngameMenu, PopupBehavior.CloseIfAlreadyPresent);
			break;

		case "DecoShopButton":
			ShowPopup(PopupType.Decoration);
			break;
			
		case "NewsButton":
			ShowPopup(PopupType.News);
			break;
			
		case "RenvefenWorldButton":
			ShowPopup(PopupType.RenvefenWorld);
			break;
			
		case "BrushButton":
			StrokeButtons.StartMinigame(true);
			break;
			
		case "StrokeButton":
			StrokeButtons.StartMinigame(false);
			break;
			
		case "NpcPortrait":
			
			NpcManager.StartMatching();
			break;
			
		case "AchievementButton":
			ShowPopup(PopupType.Achievements);
			break;

		default:
			Debug.LogWarning ("unknown menu button clicked");
			break;
		}
	}

	/***
	 * METHODS
	 */
	
	//show ingame ui (after loading a savegame)
	public void ShowInGameUi(){
		isIngame = true;
	
		// Skips any running camera fade so the switch to the in-game view is immediate.
		CameraControl.GetInstance().SkipFade();
		
		menuCamera.Deactivate(FixedCameraTransition.Switch);
		uiMenu.SetActiveRecursively(false);
		uiIngame.SetActiveRecursively(true);
		
		// Inventory animations are reset so they can play again after a previous session hid them.
		ResetAnimation(inventory);
		
		//required to start several things (like daycycle)
		gameObject.active = true;
		
		//fade music out
		if(musicObject != null) {
			// A negative rate fades the menu music out; the main menu uses the positive rate to
			// fade it back in.
			SoundPlayer.Instance.FadeSound(musicObject.audio, -1.0f/musicFadeDuration, musicVolume);
		}
	}

	//show main menu
	public void ShowMainMenu(){
		isIngame = false;
		
		CameraControl.GetInstance().SkipFade();

		menuCamera.Activate(FixedCameraTransition.Switch);
		uiMenu.SetActiveRecursively(true);
		uiIngame.SetActiveRecursively(false);
		
		ShowPopup(PopupType.MainMenu);
		
		//fade music in
		if(musicObject != null) {
			SoundPlayer.Instance.FadeSound(musicObject.audio, 1.0f/musicFadeDuration, musicVolume);
		}
	}
	
	
	//access the current popup (used for the tooltip to disable hover events)
	public Popup GetPopup(){
		return popup;
	}

	
	public static void SetWorldTextsRenderingEnabled(bool _enabled){
		GameObject worldDynamic = GameObject.Find ("world_dynamic");
		UITextField[] textFields = worldDynamic.GetComponentsInChildren<UITextField>();
		for(int i=0; i<textFields.Length; i++){
			textFields[i].render = _enabled;
		}
	}
	
	/// <summary>
	/// Show the popup of type _type
	/// if visible -> skip/close/ reopen?
	/// </summary>
	/// <param name="_type">
	/// A <see cref="PopupType"/>
	/// </param>
	/// <param name="_behavior">
	/// A <see cref="PopupBehavior"/>
	/// </param>
	private void ShowPopup(PopupType _type){
		ShowPopup(_type, PopupBehavior.SkipIfAlreadyPresent);
	}
	public void ShowPopup(PopupType _type, PopupBehavior _behavior){
		// A popup counts as present only when its type matches; any other open popup is closed and
		// replaced.
		bool alreadyPresent = popup != null && popup.type == _type;
		if(alreadyPresent == false){
			//close current popup if we want to open a different one
			ClosePopup();
			OpenPopup(_type);
			return;
		}

		//check open behavior
		switch(_behavior){
		case PopupBehavior.SkipIfAlreadyPresent:
			print ("skipping popup request, popup is already active");
			break;
			
		case PopupBehavior.ReopenIfAlreadyPresent:
			print ("reopening the popup, even though it was already present");
			ClosePopup();
			OpenPopup(_type);
			break;
			
		case PopupBehavior.CloseIfAlreadyPresent:
			print ("popup already there, closing it");
			ClosePopup();
			break;
		}
	}

	private void OpenPopup(PopupType _type){
		Popup prefab = GetPopupPrefab(_type);
		if(prefab == null){
			Debug.LogError("popup not found: " + _type);
			return;
		}

		//stop dragging inventory items (else they would move if the mouse is moved in the popup)
		Inventory.StopDrag();

		//instantiate and setup popup object
		GameObject instance = (GameObject)Instantiate(prefab.gameObject);
		popup = instance.GetComponent<Popup>();
		popup.gameObject.transform.parent = uiPopups.transform;
		
		PlayAnimation(popup.gameObject, true);
		
		//play ui sound depending of popup type
		if(_type != PopupType.QuestDialog){
			SoundPlayer.Instance.Play(SoundPlayer.ESound.popup_open);	
		}
		else{
			SoundPlayer.Instance.Play(SoundPlayer.ESound.popup_open_quest);	
		}
		
		//hide or show other ui stuff depending on popup settings
		if(popup.hideIngameMenuWhenOpen){
			uiIngame.SetActiveRecursively(false);
		}
		// Each popup prefab decides whether the day timer stops while it is open.
		Game.GetDayCycle().SetPause(popup.pauseOnOpen);
		
		//hide world texts (like the pet name) while the popup is open
		SetWorldTextsRenderingEnabled(false);
		
		//reset camera drag to make sure there is no movement when opening popups
		CameraMove cameraMove = Camera.main.GetComponent<CameraMove>();
		if(cameraMove != null){
			cameraMove.ResetDelta();
			cameraMove.EndDrag();
		}
	}
	
	/// <summary>
	/// The core function to load predefined popups
	/// </summary>
	/// <param name="_type">
	/// A <see cref="PopupType"/>
	/// </param>
	/// <returns>
	/// A <see cref="Popup"/>
	/// </returns>
	private Popup GetPopupPrefab(PopupType _type){
		// Popup prefabs must sit in a Resources folder as popups/Popup plus the enum name, e.g.
		// popups/PopupShop.
		string popupResourcePath	= "popups/"+"Popup"+_type.ToString(); 
		GameObject popupPrefab 		= (GameObject)Resources.Load(popupResourcePath);
		
		if(popupPrefab != null){
			return popupPrefab.GetComponent<Popup>();
		}

		Debug.LogError("popup prefab file not found: " + _type);
		return null;
	}



	
	/// <summary>
	/// Closes the current popup and shows the world texts again
	/// </summary>
	public static void ClosePopup(){
		if(instance.popup != null){
			print ("close popup: " + instance.popup.gameObject.name);
			Game.GetDayCycle().SetPause(instance.popup.pauseOnClose);
			
			// The in-game UI is only restored when still in game, so closing a popup in the main
			// menu leaves it hidden.
			if(instance.popup.hideIngameMenuWhenOpen && instance.isIngame){
				instance.uiIngame.SetActiveRecursively(true);
				// Forces an update on the reactivated UI so it is refreshed in the same frame.
				instance.uiIngame.BroadcastMessage("Update");
			}
			
			//fix for disabling inventory blocking rects
			instance.popup.DisableBlockingRects();
			try{
				Destroy (instance.popup.gameObject);
			}catch{
				Debug.LogError("error destroying popup!!!");	
			}
			instance.popup = null;
		}

		// Runs even when no popup was open, so world texts always render again afterwards.
		SetWorldTextsRenderingEnabled(true);
	}

	//generic cloesable notify popup (notice: this may not work when autoclosing through script)
	public void Notify(string _text){
		// Relies on the Notify popup being current after the call; if one is already open it is
		// reused.
		ShowPopup(PopupType.Notify);
		UITextField text = popup.gameObject.GetComponentInChildren<UITextField>();
		text.SetText(_text);
	}
	
	//confirm popup each game needed
	public void Confirm(string _text, GameObject _target, string _callbackYes, string _callbackNo){
		
		ShowPopup(PopupType.Confirm);
		UITextField text = popup.gameObject.GetComponentInChildren<UITextField>();
		text.SetText(_text);
		
		// Empty callback names leave the prefab's own button listeners unchanged.
		if(_callbackYes != string.Empty){
			Utils.SetButtonListener(popup.gameObject, "YesButton", _target, _callbackYes);
		}
		
		if(_callbackNo != string.Empty){
			Utils.SetButtonListener(popup.gameObject, "NoButton", _target, _callbackNo);
		}
	}
	
	//reset/hides every popup so it can be shown again
	private void ResetAnimation(GameObject _obj){
		Component[] comps = _obj.GetComponentsInChildren(typeof(UIAnimation));
		for(int i=0; i<comps.Length; i++){
			(comps[i] as UIAnimation).Reset();
		}
	}
	
	//skips show/hide animation (hided ui elements are disabled completely, so they are not updated in that frame)
	private void SkipUIAnimation(GameObject _obj){
		Component[] comps = _obj.GetComponentsInChildren(typeof(UIAnimation));
		for(int i=0; i<comps.Length; i++){
			(comps[i] as UIAnimation).Skip();
		}
	}
	
	//starts the show/hide animation
	private void PlayAnimation(GameObject _obj, bool _show){
		Component[] comps = _obj.GetComponentsInChildren(typeof(UIAnimation));
		foreach(UIAnimation anim in comps){
			if(_show){
				anim.Show();	
			}
			else{
				anim.Hide();
			}
		}
	}
	
	private float GetLongestAnimationTime(GameObject _obj){
		float longestTime = 0;
		Component[] comps = _obj.GetComponentsInChildren(typeof(UIAnimation));
		foreach(UIAnimation anim in comps){
			float animTime = anim.moveTimeSeconds;
			longestTime = Mathf.Max(longestTime, animTime);
		}
		
		return longestTime;
	}

	//hide popup animated and show mainmenu afterwards
	public void OnClosePopup(EventInfo _info){
		// Pause state is applied at once, before the close animation finishes.
		Game.GetDayCycle().SetPause(instance.popup.pauseOnClose);
		StartCoroutine(OnClosePopupDelayed(_info));
	}

	private IEnumerator OnClosePopupDelayed(EventInfo _info){
		// Waits for the longest child animation so nothing is destroyed mid-animation.
		Popup closing = popup;
		float fadeTime = GetLongestAnimationTime(popup.gameObject);
		PlayAnimation(popup.gameObject, false);
		
		yield return new WaitForSeconds(fadeTime);
		
		// A popup opened during the fade has already replaced this one and stays open.
		if(popup != closing){
			yield break;
		}
		ClosePopup();
		
		//always go back to main menu when logout widgets are shown
		if(uiMenu.gameObject.active){
			ShowPopup(PopupType.MainMenu);	
		}
	}
}
