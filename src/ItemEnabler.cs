/*
 * Keeps the saved list of enabled item template ids and mirrors it onto the scene. Enabling
 * appends an id to SaveData.enabledItems. Activation first hides each registered item's parent
 * object and then shows those whose id is listed. Items for a premium animal type are enabled only
 * when that type appears in the factory's allowedPremiumTypes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEnabler : MonoBehaviour {
	
	public ItemEnabler() {
	}
	
	public static void ActivateItemsFromSavegame() {
		if (Game.GetSaveData() == null) {
			Debug.LogError("cannot set items enabled, no savegame");
			return;
		}
		int[] enabledItems = Game.GetSaveData().enabledItems;
		List<Item> allItems = Inventory.GetItems();
		foreach (Item item in allItems) {
			if (item == null) {
				continue;
			}
			
			// Each item is switched off first and then on again for a matching id, so ids removed
			// from the save hide their items.
			SetItemActive(item, false);
			
			for (int i = 0; i < enabledItems.Length; i++) {
				if (item.template.id == enabledItems[i]) {
					SetItemActive(item, true);
				}
			}
		}
	}
	
	private static void SetItemActive(Item _item, bool _enabled) {
		// Nothing changes while the inventory object is inactive, so activation must be repeated
		// after it becomes active again.
		if (Inventory.GetInstance().gameObject.active) {
			_item.transform.parent.gameObject.SetActiveRecursively(_enabled);
		}
	}
	
	public static void EnableItemInSavegame(Item _item) {
		if (Game.GetSaveData() == null) {
			Debug.LogError("cannot set items enabled, no savegame");
			return;
		}
		int[] enabledItems = Game.GetSaveData().enabledItems;
		int itemId = _item.template.id;
		// Ids already listed are not added again.
		for (int i = 0; i < enabledItems.Length; i++) {
			if (enabledItems[i] == itemId) {
				return;
			}
		}
		// The array grows by one. For example, [3, 7] with id 9 becomes [3, 7, 9].
		int[] resized = new int[enabledItems.Length + 1];
		enabledItems.CopyTo(resized, 0);
		resized[resized.Length - 1] = itemId;
		Game.GetSaveData().enabledItems = resized;
	}
	
	public static void EnableItemsIfPurchased(AnimalType _animalType) {
		AnimalFactory fac = Game.GetAnimalFactory();
		for (int i = 0; i < fac.allowedPremiumTypes.Length; i++) {
			// Types not yet purchased leave the save unchanged.
			if (_animalType == fac.allowedPremiumTypes[i]) {
				Debug.Log("enabling items for purchased animal type: " + _animalType);
				EnableItemsForAnimal(_animalType);
				return;
			}
		}
	}
	
	private static void EnableItemsForAnimal(AnimalType _animalType) {
		List<Item> items = Inventory.GetItems();
		foreach (Item item in items) {
			if (item.template.properties.animalType == _animalType) {
				EnableItemInSavegame(item);
			}
		}
		// Applies the updated save to the scene at once.
		ActivateItemsFromSavegame();
	}
}
