/*
 * Drives one item that moves between four states. WorldItem and ShelfItem show its 3D model at a
 * stored position; InventoryItem and Dragging hide the model and draw its icon as a GUITexture in
 * scaled screen space. On a finger press on the bar icon or the mesh, the item requests focus, and
 * OnGetFocus arms the drag. Drag begin saves the current state and switches to Dragging, drag
 * moves follow the finger, and drag end finds a DropZone and applies the resulting state.
 * CancelDrag then releases focus, and restores the saved state if the item is still dragging.
 * Inventory calls LateUIUpdate to redraw.
 */
using UnityEngine;

public class Item : MonoBehaviour, IFocusHandler {
	
	public ItemTemplate template;
	/// <summary>
	/// When set, a 32x32 icon is drawn over the 3D model; otherwise the icon is hidden while the
	/// item is 3D.
	/// </summary>
	public bool showSmallIconOn3DMesh;
	
	private GameObject model;
	[HideInInspector]
	public Vector2 screenPos;
	/// <summary>
	/// Both positions start at the model's scene position. Only worldSpacePos changes, when the
	/// item is dropped in the world, so the shelf spot stays where the model began.
	/// </summary>
	private Vector3 shelfSpacePos;
	private Vector3 worldSpacePos;
	
	private GUITexture gfx;
	/// <summary>
	/// Set when focus is granted and cleared by CancelDrag; a drag only starts while this is set.
	/// </summary>
	private bool dragStarted = false;
	public int slot = -1;
	
	private ItemState itemState = ItemState.WorldItem;
	/// <summary>
	/// The state before the current drag, used to return the item when a drop is rejected or
	/// cancelled.
	/// </summary>
	private ItemState lastItemState = ItemState.WorldItem;
	
	private UITextField uitext;
	private UIElement uiElement;
	
	/// <summary>
	/// Base draw order, raised by 1000 while dragging.
	/// </summary>
	private int zIndex;
	
	public void Awake() {
		// The model is the first MeshRenderer under this object's parent, so the item component
		// must sit beside or below its mesh.
		MeshRenderer mr = transform.parent.GetComponentInChildren<MeshRenderer>();
		model = mr.gameObject;
		
		uitext = GetComponentInChildren<UITextField>();
		uitext.enabled = false;
		
		uiElement = GetComponent<UIElement>();
		zIndex = uiElement.zIndex;
	}
	
	public void Start() {
		worldSpacePos = model.transform.position;
		shelfSpacePos = model.transform.position;
		// The icon texture component is created here at runtime, so gfx is null until Start has
		// run.
		gfx = gameObject.AddComponent<GUITexture>();
		screenPos = Vector2.zero;
		
		UpdateTexture();
		
		// Registration makes the item visible to Inventory's slot logic and to ItemEnabler.
		Inventory.RegisterItemFromScene(this);
	}
	
	public void LateUIUpdate() {
		UpdatePosition();
		Transform parent = transform.parent;
		if (parent != null && parent.renderer != null) {
			// The parent's renderer is shown only in the two 3D states.
			parent.renderer.enabled = Is3DItem();
		}
		if (uitext != null) {
			// The label is visible only while dragging.
			bool show = (itemState == ItemState.Dragging);
			
			uitext.transform.gameObject.active = show;
			uitext.enabled = show;
		}
	}
	
	private void UpdateTexture() {
		if (template == null) {
			print("item inited without template and without texture");
			return;
		}
		gfx.texture = template.icon;
		
		UpdatePosition();
	}
	
	public void UpdatePosition() {
		if (Is3DItem()) {
			Vector3 pos = Vector3.zero;
			if (itemState == ItemState.WorldItem) {
				pos = worldSpacePos;
			} else if (itemState == ItemState.ShelfItem) {
				pos = shelfSpacePos;
			}
			
			if (showSmallIconOn3DMesh) {
				// Projects the 3D position to screen coordinates so the small icon sits over the
				// model.
				Vector3 iconScreenPos = Camera.main.WorldToScreenPoint(pos);
				gfx.pixelInset = new Rect(iconScreenPos.x, iconScreenPos.y, 32, 32);
			} else {
				gfx.enabled = false;
			}
			
			// Moves the model to the stored world or shelf position.
			model.SetActiveRecursively(true);
			model.transform.position = pos;
			
			screenPos = Vector2.zero;
		} else {
			model.SetActiveRecursively(false);
			if (itemState == ItemState.InventoryItem) {
				// Only bar items get a slot position; a dragging item keeps the finger-derived
				// screenPos.
				Inventory.GetInstance().ApplyItemPos(this);
			}
			
			gfx.enabled = true;
			int width = 0;
			int height = 0;
			if (gfx.texture != null) {
				width = gfx.texture.width;
				height = gfx.texture.height;
			}
			Rect r = new Rect(screenPos.x, screenPos.y, width, height);
			// The rectangle is built in unscaled units and converted with the UI scale here.
			gfx.pixelInset = UIScaleManager.ApplyScaleInfo(r);
			
			if (itemState == ItemState.Dragging) {
				// Lifts the dragged icon above other UI elements.
				uiElement.zIndex = zIndex + 1000;
			} else {
				uiElement.zIndex = zIndex;
			}
		}
		
		UpdateText();
	}
	
	private void UpdateText() {
		UIElement element = gameObject.GetComponent<UIElement>();
		if (element == null || uitext == null) {
			return;
		}
		// Keeps the UIElement, and with it the label, at the icon's position.
		element.position.x = screenPos.x;
		element.position.y = screenPos.y;
	}
	
	private void SetScreenPosFromFingerPos(Vector2 _fingerPos) {
		// The parameter is ignored and the finger position is read again.
		Vector2 fingerPos = Utils.GetFingerPos();
		
		Rect r = new Rect(fingerPos.x, fingerPos.y, 0, 0);
		// Converted back to unscaled units, so UpdatePosition's scaling maps the icon back under
		// the finger.
		r = UIScaleManager.ReverseApplyScaleInfo(r);
		
		int width = 0;
		int height = 0;
		if (gfx.texture != null) {
			width = gfx.texture.width;
			height = gfx.texture.height;
		}
		// Centres the icon on the finger. For example, a 64x64 icon with the finger at (300, 200)
		// gives screenPos (268, 168).
		screenPos.x = r.x - (width / 2);
		screenPos.y = r.y - (height / 2);
	}
	
	private bool Is3DItem() {
		return (itemState == ItemState.ShelfItem || itemState == ItemState.WorldItem);
	}
	
	public ItemState GetItemState() {
		return itemState;
	}
	
	public void SetItemState(ItemState _state) {
		// Setting the current state again does nothing, so the slot is kept.
		if (_state == itemState) {
			return;
		}
		if (_state == ItemState.InventoryItem) {
			// A full bar sends the item to the shelf instead.
			if (Inventory.IsFull()) {
				itemState = ItemState.ShelfItem;
				return;
			}
			// Entering the bar takes the lowest free slot rather than any earlier one. Returning a
			// dragged bar item can therefore move it, for example from slot 3 to slot 0.
			slot = Inventory.GetFirstFreeSlot();
			itemState = ItemState.InventoryItem;
		} else {
			itemState = _state;
			// Every state outside the bar clears the slot.
			slot = -1;
		}
	}
	
	public Vector3 GetWorldSpacePos() {
		return worldSpacePos;
	}
	
	public GameObject GetModel() {
		return model;
	}
	
	public void OnEnable() {
		// Subscribes to the static gesture events while enabled; OnDisable removes the same
		// handlers so a disabled item stops reacting.
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
		
		FingerGestures.OnFingerDragBegin += OnDragBegin;
		FingerGestures.OnFingerDragMove += OnDragMove;
		FingerGestures.OnFingerDragEnd += OnDragEnd;
		
		uitext.enabled = false;
	}
	
	public void OnDisable() {
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
		
		FingerGestures.OnFingerDragBegin -= OnDragBegin;
		FingerGestures.OnFingerDragMove -= OnDragMove;
		FingerGestures.OnFingerDragEnd -= OnDragEnd;
	}
	
	public void OnFingerDown(int _fingerIndex, Vector2 _fingerPos) {
		Vector2 fingerPos = Utils.GetFingerPos();
		Vector3 fingerPos3 = new Vector3(fingerPos.x, fingerPos.y, 0);
		
		// The icon responds only while the item is in the bar, with normal focus priority.
		if (gfx.HitTest(fingerPos3) && itemState == ItemState.InventoryItem) {
			print("clicked item texture: " + gameObject);
			FocusManager.RequestFocus(this, FocusPriority.Normal);
			return;
		}
		
		GameObject downObject = ClickRayCast.GetDownObject();
		// The mesh responds in any state but InventoryItem, with high focus priority.
		if (downObject == model && itemState != ItemState.InventoryItem) {
			print("clicked item mesh: " + gameObject);
			FocusManager.RequestFocus(this, FocusPriority.High);
		}
	}
	
	public void OnFingerUp(int _fingerIndex, Vector2 _fingerPos, float _timeHeldDown) {
		// Only the first finger is handled.
		if (_fingerIndex != 0) {
			return;
		}
		// Lifting a finger without an active drag releases focus and disarms the drag.
		if (itemState != ItemState.Dragging) {
			CancelDrag();
		}
	}
	
	public void OnGetFocus() {
		dragStarted = true;
		// Picking a drink item from the shelf increments the water counter when focus is granted,
		// even if the drag later fails.
		if (template.targetType == AnimalTargetType.Drink &&
			itemState == ItemState.ShelfItem) {
			Debug.Log("numFetchedWater++");
			Game.GetSaveData().achievementData.numFetchedWater++;
		}
	}
	
	public void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos) {
		if (_fingerIndex != 0) {
			return;
		}
		if (dragStarted) {
			// The state is saved before switching, since the drop and cancel paths restore it.
			lastItemState = itemState;
			SetItemState(ItemState.Dragging);
			
			if (lastItemState == ItemState.WorldItem ||
				lastItemState == ItemState.ShelfItem) {
				SoundPlayer.Instance.Play(SoundPlayer.ESound.ItemDrag3D);
			} else {
				SoundPlayer.Instance.Play(SoundPlayer.ESound.InventoryDrag);
			}
			
			Vector2 fingerPos = Utils.GetFingerPos();
			SetScreenPosFromFingerPos(fingerPos);
		}
	}
	
	public void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta) {
		if (_fingerIndex != 0) {
			return;
		}
		if (itemState == ItemState.Dragging) {
			Vector2 fingerPos = Utils.GetFingerPos();
			SetScreenPosFromFingerPos(fingerPos);
		}
	}
	
	public void OnDragEnd(int _fingerIndex, Vector2 _fingerPos) {
		if (_fingerIndex != 0) {
			return;
		}
		if (itemState != ItemState.Dragging) {
			// drag possibly cancelled.
			return;
		}
		
		Vector2 fingerPos = Utils.GetFingerPos();
		// The bar is tested first, then the 3D object under the finger, whose DropZone may be
		// absent.
		DropZone dropZone = Inventory.Get2DDropZoneUnderPoint((int)fingerPos.x, (int)fingerPos.y);
		if (dropZone == null) {
			GameObject obj = ClickRayCast.GetObjectUnderPoint((int)fingerPos.x, (int)fingerPos.y);
			if (obj != null) {
				dropZone = obj.GetComponent<DropZone>();
			}
		}
		
		OnItemDropped(dropZone);
		// Runs after the drop so focus is released. The state is restored only if the drop left
		// the item in Dragging.
		CancelDrag();
	}
	
	public void CancelDrag() {
		if (dragStarted) {
			dragStarted = false;
			FocusManager.ReleaseFocus(this);
			if (itemState == ItemState.Dragging) {
				// Restores the state saved at drag begin; a bar state goes through SetItemState
				// and may get a new slot.
				SetItemState(lastItemState);
			}
		}
	}
	
	private void OnItemDropped(DropZone _dropZone) {
		// No drop zone is treated as Unknown.
		DropZoneType zoneType = (_dropZone != null) ? _dropZone.dropZoneType : DropZoneType.Unknown;
		print("dropped on dropzone: " + _dropZone + " which has type: " + zoneType);
		
		switch (zoneType) {
		case DropZoneType.Unknown:
			// Dropping on nothing returns the item to where it came from.
			SetItemState(lastItemState);
			break;
		case DropZoneType.Inventory:
			// If the bar is full, SetItemState puts the item on the shelf instead.
			SetItemState(ItemState.InventoryItem);
			SoundPlayer.Instance.Play(SoundPlayer.ESound.InventoryDrag);
			break;
		case DropZoneType.Shelf:
			// Shelf zones accept only the target types they list. Waste dropped into one counts
			// toward the bin counter and plays the drop sound at the zone.
			if (IsTypeAllowed(_dropZone)) {
				SetItemState(ItemState.ShelfItem);
				if (template.targetType == AnimalTargetType.Dirt) {
					SoundPlayer.Instance.Play(SoundPlayer.ESound.InventoryDrop, _dropZone.transform.position);
					Game.GetSaveData().achievementData.numPutWasteToBin++;
				} else {
					SoundPlayer.Instance.Play(SoundPlayer.ESound.ItemDrag3D);
				}
			} else {
				SetItemState(lastItemState);
				Debug.Log("going back to last item state: " + lastItemState);
				SoundPlayer.Instance.Play(SoundPlayer.ESound.InventoryDropBad);
			}
			break;
		case DropZoneType.World:
			SetItemState(ItemState.WorldItem);
			// The world position comes from the raycast hit stored by ClickRayCast.
			worldSpacePos = CalculateWorldSpacePos();
			break;
		case DropZoneType.Custom:
			SetItemState(ItemState.WorldItem);
			worldSpacePos = CalculateWorldSpacePos();
			// The zone's object is notified with this item after the item has become a world item.
			_dropZone.gameObject.SendMessage("OnItemDropped", this);
			break;
		}
	}
	
	private Vector3 CalculateWorldSpacePos() {
		RaycastHit hitInfo = ClickRayCast.GetHitInfo();
		print("dropped free item at " + hitInfo.point);
		return hitInfo.point;
	}
	
	private bool IsTypeAllowed(DropZone _dropZone) {
		// A zone with an empty allowedTypes list rejects every item.
		for (int i = 0; i < _dropZone.allowedTypes.Length; i++) {
			if (template.targetType == _dropZone.allowedTypes[i]) {
				return true;
			}
		}
		print("type is not allowed on this dropzone!");
		return false;
	}
	
}
