/*
 * Keeps the item bar as a singleton MonoBehaviour that holds every Item registered from the scene.
 * It assigns slots, places slot positions and shows or hides the bar through a UI animation. Items
 * register themselves in Start; an item's state and slot decide whether and where ApplyItemPos
 * puts it in the bar. The static helpers go through the single instance stored by the constructor.
 * The bar opens or closes by itself when the main camera's overview factor changes, unless the
 * menu camera is the current target.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {
	
	private CameraTarget menuCam;
	private UIElement bg;
	
	private static Inventory instance;
	
	/// <summary>
	/// Six slots, numbered 0 to 5; slot -1 on an item means it is not in the bar.
	/// </summary>
	private uint slotCount = 6;
	/// <summary>
	/// Horizontal distance in unscaled pixels between slot origins; itemOffset then nudges each
	/// icon inside its slot.
	/// </summary>
	private uint itemSize = 110;
	private Vector2 itemOffset = new Vector2(2, -7);
	
	private List<Item> items = new List<Item>();
	private bool open;
	private float lastOverviewFactor;
	
	/// <summary>
	/// Each construction overwrites instance, so the last Inventory constructed is the one all
	/// static helpers use.
	/// </summary>
	public Inventory() {
		instance = this;
	}
	
	public void Awake() {
		bg = gameObject.GetComponent<UIElement>();
		GameObject menuController = GameObject.Find("MenuController");
		MenuController controller = menuController.GetComponent<MenuController>();
		menuCam = controller.menuCamera.gameObject.GetComponent<CameraTarget>();
		
		// open starts false, so this call sees no change and plays no hide animation; it only
		// fixes the closed state.
		SetOpen(false);
	}
	
	public void OnEnable() {
		ItemEnabler.ActivateItemsFromSavegame();
		SetOpen(open);
		// Redraws every item so bar positions and 3D visibility match the current state after
		// re-enabling.
		for (int i = 0; i < items.Count; i++) {
			items[i].LateUIUpdate();
		}
		ItemEnabler.ActivateItemsFromSavegame();
	}
	
	public void OnDisable() {
		foreach (Item item in items) {
			if (item != null) {
				// Hides each item's parent object, which holds its model, while leaving states and
				// slots untouched.
				item.transform.parent.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public void Update() {
		CheckAutoHide();
	}
	
	public void ApplyItemPos(Item _item) {
		// Example: for slot 2 with the background at x=100, x = 100 + 2*110 + 2 = 322; y is the
		// background's y minus 7.
		_item.screenPos.x = bg.GetAccumulatedPosition().x + _item.slot * itemSize + itemOffset.x;
		_item.screenPos.y = bg.GetAccumulatedPosition().y + itemOffset.y;
	}
	
	public static int GetFirstFreeSlot() {
		// Marks slots as taken only for items in InventoryItem state with a slot set, then returns
		// the lowest free index. For example, items in slots 0 and 2 give 1.
		bool[] slotFree = new bool[instance.slotCount];
		for (int i = 0; i < slotFree.Length; i++) {
			slotFree[i] = true;
		}
		
		foreach (Item item in instance.items) {
			if (item.GetItemState() == ItemState.InventoryItem) {
				if (item.slot != -1) {
					slotFree[item.slot] = false;
				}
			}
		}
		
		for (int i = 0; i < slotFree.Length; i++) {
			if (slotFree[i]) {
				return i;
			}
		}
		
		// Returned when all six slots are taken.
		return -1;
	}
	
	public static int[] GetItemSlots() {
		// Produces one template id per slot, or -1 for an empty slot, for saving; the first item
		// found with that slot wins.
		int[] slots = new int[instance.slotCount];
		for (int i = 0; i < slots.Length; i++) {
			slots[i] = -1;
			for (int j = 0; j < instance.items.Count; j++) {
				if (instance.items[j].slot == i) {
					slots[i] = instance.items[j].template.id;
					break;
				}
			}
		}
		
		Debug.Log("GetItemSlots: " + Utils.IntArrayToString(slots));
		
		return slots;
	}
	
	/// <summary>
	/// Restores saved slots by template id; items not listed lose their slot and leave the bar.
	/// </summary>
	public static void SetItemSlots(int[] slots) {
		Debug.Log("SetItemSlots: " + Utils.IntArrayToString(slots));
		
		// Items still in the bar go to the shelf first, so their old slots neither fill the bar
		// for the saved items nor stay behind for items that are not listed.
		foreach (Item item in instance.items) {
			if (item.GetItemState() == ItemState.InventoryItem) {
				item.SetItemState(ItemState.ShelfItem);
			}
		}
		
		// Matches saved entries by template id, so the first slot listing an id is used.
		// SetItemState picks a first free slot, which is then overwritten with the saved index j.
		for (int i = 0; i < instance.items.Count; i++) {
			instance.items[i].slot = -1;
			for (int j = 0; j < slots.Length; j++) {
				if (slots[j] == instance.items[i].template.id) {
					instance.items[i].SetItemState(ItemState.InventoryItem);
					instance.items[i].slot = j;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Hits only the bar's background texture, and on a hit returns the DropZone on the Inventory
	/// object itself.
	/// </summary>
	public static DropZone Get2DDropZoneUnderPoint(int _x, int _y) {
		GUITexture tex = instance.bg.gameObject.GetComponent<GUITexture>();
		if (tex.HitTest(new Vector2(_x, _y))) {
			return instance.transform.GetComponent<DropZone>();
		}
		return null;
	}
	
	public static void RegisterItemFromScene(Item _item) {
		instance.items.Add(_item);
	}
	
	/// <summary>
	/// Sends every registered item back to the shelf, which also clears its slot.
	/// </summary>
	public static void ResetItems() {
		foreach (Item item in instance.items) {
			if (item != null) {
				item.SetItemState(ItemState.ShelfItem);
			}
		}
	}
	
	/// <summary>
	/// Counts only visible bar items, so the bar is full at six.
	/// </summary>
	public static bool IsFull() {
		int itemCount = GetVisibleItemCount();
		return (itemCount >= instance.slotCount);
	}
	
	public static Inventory GetInstance() {
		return instance;
	}
	
	public static List<Item> GetItems() {
		return instance.items;
	}
	
	/// <summary>
	/// An item counts only when it is both in InventoryItem state and holds a slot.
	/// </summary>
	public static int GetVisibleItemCount() {
		int count = 0;
		foreach (Item item in instance.items) {
			if (item.GetItemState() == ItemState.InventoryItem &&
				item.slot != -1) {
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Zooming out, when the overview factor rises, closes the bar; zooming in opens it. An
	/// unchanged factor leaves the bar alone. lastOverviewFactor starts at 0, so the first nonzero
	/// factor counts as a zoom-out.
	/// </summary>
	private void CheckAutoHide() {
		CameraControl cam = Camera.main.GetComponent<CameraControl>();
		if (menuCam == cam.currentTarget) {
			return;
		}
		float overviewFactor = cam.GetOverviewFactor();
		bool overviewChanged = (lastOverviewFactor != overviewFactor);
		if (overviewChanged) {
			bool zoomOut = (overviewFactor > lastOverviewFactor);
			SetOpen(!zoomOut);
		}
		lastOverviewFactor = overviewFactor;
	}
	
	public static void StopDrag() {
		for (int i = 0; i < instance.items.Count; i++) {
			instance.items[i].CancelDrag();
		}
	}
	
	/// <summary>
	/// Runs the enable or disable handlers directly, without changing the game object's active
	/// state.
	/// </summary>
	public static void SetActive(bool _active) {
		if (_active) {
			instance.OnEnable();
		} else {
			instance.OnDisable();
		}
	}
	
	public void ToggleHide(EventInfo _info) {
		SetOpen(!open);
	}
	
	/// <summary>
	/// The show or hide animation runs only when the open state actually changes, so repeated calls
	/// do not restart it.
	/// </summary>
	private void SetOpen(bool _open) {
		bool valChanged = (open != _open);
		open = _open;
		UIAnimation anim = gameObject.GetComponent<UIAnimation>();
		if (open) {
			if (valChanged) {
				anim.Show();
			}
		} else {
			if (valChanged) {
				anim.Hide();
			}
		}
	}
	
}
