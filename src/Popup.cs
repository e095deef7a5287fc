using UnityEngine;

public class Popup : MonoBehaviour {
	
	//type is set in the prefab and was used for savegenerating purposes
	public PopupType type;
	
	//game pause behavior
	public bool pauseOnOpen;
	public bool pauseOnClose;
	public bool hideIngameMenuWhenOpen;
	
	/// <summary>
	/// Only disables the rects; the popup object itself is destroyed by the caller.
	/// </summary>
	public void DisableBlockingRects(){
		UIBlockingRect[] uiBlockingRects = gameObject.GetComponentsInChildren<UIBlockingRect>();
		for(int i=0; i<uiBlockingRects.Length; i++){
			uiBlockingRects[i].enabled = false;	
		}
	}
}
