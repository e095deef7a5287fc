using UnityEngine;

public class RateMyAppPluginTester : MonoBehaviour {
	
	public void Awake()
	{
		RateMyAppWrapper.SetITunesURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_ID");
        
		// use localized strings if available
        string title = LocaManager.GetString("RATEMYAPP_TITLE");
        string msg = LocaManager.GetString("RATEMYAPP_MESSAGE");
        string remindMeBtn = LocaManager.GetString("RATEMYAPP_BTN_REMIND");
        string rateBtn = LocaManager.GetString("RATEMYAPP_BTN_RATENOW");
        string ignoreBtn = LocaManager.GetString("RATEMYAPP_BTN_IGNORE");
        
		// The strings are set in Awake so they are in place before Start opens the review prompt.
		RateMyAppWrapper.SetLocalizedStrings(title, msg, remindMeBtn, rateBtn, ignoreBtn);
	}
	
	
    // Use this for initialization
    public void Start()
    {
		RateMyAppWrapper.AskForReview();
    }

    // called when the user chooses an action on the RateMyApp plugin window
    public void OnRateMyAppButtonResult(string message)
    {
        guiText.text = "button choice: " + message;
    }
}
