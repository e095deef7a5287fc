using UnityEngine;
using System.Collections.Generic;

public class AchievementsPopup : MonoBehaviour {
	
	//a scrolling container
	public UIElement 			container;
	public AchievementElement 	elementPrefab;
	
	public int 					elementOffset 	= -160;
	/// <summary>
	/// Starts one slot above the computed first slot, so the element just above the view is also
	/// shown.
	/// </summary>
	private int					firstSlotOffset	= -1; //position of the first visible button subtracted by the number of the current first slot
	
	//all imported challenges
	public AchievementElement[] buttons;
	
	//scrolling
	private float		delta;
	
	//display settings
	private int 		numElements;
	private int			visibleSlots		= 6;
	
	//manuall scrolling
	private static float scrollY = 0;
	
	protected void Start () {
		BuildList();
	}
	
	//first find and init all achievements in the editor
	private void BuildList(){
		// Achievements are components under this popup; their order here sets their list order.
		Component[] comps = GetComponentsInChildren<Component>();
		List<AchievementElement> elementCollection = new List<AchievementElement>();
		int counter = -1;
		for(int i=0; i<comps.Length; ++i){
			if((comps[i] is Achievement) == false){
				continue;
			}

			Achievement a = (Achievement)comps[i];
			Debug.Log ("achievement found: " + a);
			counter++;
			
			//init ui with achievement data info
			AchievementElement button	= (AchievementElement)Instantiate(elementPrefab);
			button.transform.parent 	= container.transform;
			// Each element sits one offset lower, e.g. the third at 2 * -160 = -320.
			button.GetComponent<UIElement>().offset.y	= counter * elementOffset;
			button.Setup (a);
			
			//add to collection
			elementCollection.Add (button);
			
			//name the ui element and disable it until it is scrolled into view
			button.name					= i.ToString() + button.name;
			// Elements start hidden; Update shows the ones in view.
			button.gameObject.SetActiveRecursively(false);
		}
		
		//store array
		buttons = elementCollection.ToArray();
		numElements	= buttons.Length;
	}

	protected void OnEnable(){
		FingerGestures.OnFingerDragMove 	+= OnDragMove;
	}
	
	protected void OnDisable(){
		// Unsubscribed to match OnEnable, so a disabled popup no longer receives drag events.
		FingerGestures.OnFingerDragMove 	-= OnDragMove;
		delta = 0;
	}
	
	//move challengesbindow
	private void OnDragMove(int _fingerIndex , Vector2 _fingerPos , Vector2 _delta){
		Rect diff = UIScaleManager.ReverseApplyScaleInfo(new Rect(0,0,_delta.x,_delta.y));
		// Each drag event replaces the speed rather than adding to it.
		delta	= 4f*diff.height;
	}
	
	//override this for a fading list effect
	protected void Update () {
		
		//lame scrolling, based on a damping function
		delta 	= delta * 0.98f;	
		if(Mathf.Abs(delta) < 0.5f){
			delta = 0;
		}
		
		//scroll container gui based on dragging
		float smoothness 	= 0.8f; //100% no smoothness, but no jumps - 0% perfect smoothness, but jump from 0 to -height at the same time
		float scrollDiff	= 0.4f; //the scale of the dragged pixels
		float diff			= scrollY + (scrollDiff*delta);
		// Moves 20% of the way to the target each frame, e.g. from 0 toward 40 gives 8.
		scrollY				= ((scrollY*smoothness) + diff*(1f-smoothness));
		
		//restrict scroll bounds test
		float containerHeight	= -elementOffset * numElements;
		// The upper limit is the content height less half the target screen height.
		scrollY					= Mathf.Min (containerHeight - (UIScaleManager.GetTargetScreenSize().y/2f), scrollY);
		// Applied last, so a list shorter than the limit stays at zero.
		scrollY					= Mathf.Max(0, scrollY);
		
		container.offset.y 		= Mathf.Floor (scrollY);//update gui value for xy
		
		//enable or disable visibility of buttons
		//idea: check if the first button should be visible, and all n next buttons depending on the visibility
		int firstSlot = Mathf.FloorToInt(-scrollY/elementOffset) + firstSlotOffset;
		
		//disable the two buttons which could be visible by the mathematical but not visual calculation
		HideNextButtons(firstSlot);
		
		//enable the buttons which are visible at the moment
		for(int i=0; i<visibleSlots; ++i){
			int slotToShow = i + firstSlot;
			if(slotToShow < 0 || slotToShow >= buttons.Length) continue;
			if(!buttons[slotToShow].gameObject.active){
				buttons[slotToShow].gameObject.SetActiveRecursively(true);
				// Refreshed whenever shown, so a claimed reward updates once it scrolls back into
				// view.
				buttons[slotToShow].Populate();
			}
		}
		
		//force container updating (as it is not active every time)
		container.ForceUiUpdate();
	}
	
	private void HideNextButtons(int _firstSlot){
		HideSlot(_firstSlot - 1);
		// The slot just after the shown window.
		HideSlot(_firstSlot + visibleSlots);
	}
	
	private void HideSlot(int _index){
		if(_index < 0 || _index >= buttons.Length) return;
		buttons[_index].gameObject.SetActiveRecursively(false);
	}
}
