/*
 * Popup for browsing and buying decorations one at a time. It cycles an index through the
 * manager's items and points the main camera at the current one. A label over the item shows its
 * name and price, and the buy button is enabled only for items not yet owned that the player can
 * afford. The day cycle and inventory are hidden while it is open; OnDestroy returns the camera to
 * overview and restores them.
 */
using UnityEngine;


public class DecorationPopup : MonoBehaviour 
{
	public UITextField itemInfoText;
	public UIButton buyButton;
	
	int currentIndex = 0;
	
	public void Start()
	{		
		ShowCurrentDecoration();
		
		Game.GetDayCycle().gameObject.active = false;
		Inventory.SetActive(false);
	}

	void ShowCurrentDecoration()
	{
		// UpdateItems hides unowned items first, then the current item is shown even if unowned so
		// it can be previewed.
		DecorationManager.UpdateItems();

		DecorationItem item = DecorationManager.GetItem(currentIndex);

		CameraTarget target = item.gameObject.GetComponent<CameraTarget>();
		CameraControl cc =  Camera.main.GetComponent<CameraControl>();
		
		cc.InstantlySetTarget(target);
		item.gameObject.SetActiveRecursively(true);
		
		
		string priceStr = LocaManager.GetString("DECORATION_PRICE");
		// The localized price text carries a %PRICE% placeholder that is filled with the item's
		// price.
		priceStr = priceStr.Replace("%PRICE%", item.price.ToString());
		
		string text = LocaManager.GetString(item.locaId);
		itemInfoText.SetText(text + "\n" + priceStr);
		
		
		Mesh mesh = item.GetComponent<MeshFilter>().mesh;
		// Bounds are recalculated so the label's position uses the mesh's current vertices.
		mesh.RecalculateBounds();
		
		Vector3 pos = item.transform.position;
		
		// The label is placed at the centre of the item's bounds.
		pos.y += mesh.bounds.center.y;
		pos.z += mesh.bounds.center.z;
		pos.x += mesh.bounds.center.x;
		
		Vector3 posOnScreen = Camera.main.WorldToViewportPoint(pos);
		
		// Viewport coordinates run from 0 to 1, so scaling gives UI units; (0.5, 0.25) on a
		// 1024x768 target becomes (512, 192).
		posOnScreen.x *= UIScaleManager.GetTargetScreenSize().x;
		posOnScreen.y *= UIScaleManager.GetTargetScreenSize().y;
		
		UIElement element = itemInfoText.GetComponent<UIElement>();
		element.position = new Vector2(posOnScreen.x, posOnScreen.y);
		element.UIUpdate();
		
		
		SaveData saveData = Game.GetSaveData();
		if (saveData == null)
		{
			print("no savedata");
			return;
		}

		
		// Owned items and unaffordable items both disable the button.
		bool alreadyHas = (saveData.decoBitmask & item.bitFlag) != 0;
		bool notEnoughStars = saveData.stars < item.price;
		
		print(alreadyHas + " " + notEnoughStars);
		
		if (alreadyHas || notEnoughStars)
		{
			buyButton.SetState(ButtonState.Disabled);
		}
		else
		{
			buyButton.SetState(ButtonState.Idle);
		}
	}
	
    public void OnNext( EventInfo _info )
	{
		currentIndex++;
		
		// Wraps from the last item back to 0; OnPrev wraps from 0 to the last item.
		int max = DecorationManager.GetItemCount() - 1;
		if (currentIndex > max)
		{
			currentIndex = 0;
		}
		
		ShowCurrentDecoration();
	}
	
	public void OnPrev( EventInfo _info )
	{
		currentIndex--;
		
		if (currentIndex < 0)
		{
			int max = DecorationManager.GetItemCount()  - 1;
			currentIndex = max;
		}
		
		ShowCurrentDecoration();
	}
	
	public void OnBuy( EventInfo _info )
	{
		DecorationManager.Buy(currentIndex);
		
		// Redrawn after buying so the button turns disabled for the now-owned item.
		ShowCurrentDecoration();
	}
	
	public void OnClosePopup(EventInfo _info)
	{	
		MenuController.ClosePopup();
	}
	
	public void OnDestroy()
	{
		if (Camera.main != null && Camera.main.gameObject != null)
		{
			CameraControl cc =  Camera.main.gameObject.GetComponent<CameraControl>();
			if (cc != null)
			{
				cc.Overview();
			}
		}
		
		// Any exception while restoring items, inventory or day cycle is caught and discarded.
		try
		{
			DecorationManager.UpdateItems();
			
			Inventory.SetActive(true);
			Game.GetDayCycle().gameObject.active = true;
		}
		catch{}
	}
}
