/*
 * Static access to the scene's decoration items. Each item owns one bit in the save data's
 * decoBitmask, and items whose bit is set are shown. Buying an item sets its bit and subtracts its
 * price in stars. The static methods use the instance stored in Awake, so that Awake must have run
 * first.
 */
using UnityEngine;

public class DecorationManager : MonoBehaviour
{
	private static DecorationManager instance;
	
	public DecorationItem[] items;
	
	public void Awake()
	{
		instance = this;
	}
	
	public static void OnGameStarted()
	{
		instance.Init();
	}
	
	void Init()
	{
		for (int i = 0; i < items.Length; i++)
		{
			// Item i gets bit i, for example item 3 gets 8; C# masks int shift counts to five
			// bits, so only 32 items get distinct flags.
			items[i].bitFlag = 1 << i;
		}
		
		UpdateItems();
	}
	
	public static int GetItemCount()
	{
		return instance.items.Length;
	}
	
	public static DecorationItem GetItem(int _index)
	{
		return instance.items[_index];
	}
	
	public static void UpdateItems()
	{
		SaveData saveData = Game.GetSaveData();
		if (saveData == null)
		{
			return;
		}
		
		foreach (DecorationItem item in instance.items)
		{
			// An item is shown only when its bit is set in the saved mask.
			bool show = (item.bitFlag & saveData.decoBitmask) != 0;
			item.gameObject.SetActiveRecursively(show);			
		}
	}
	
	public static void Buy(int _index)
	{
		Debug.Log("buy deco: " + _index);
		BuyDecoration(instance.items[_index]);
	}
	
	static void BuyDecoration(DecorationItem deco)
	{		
		SaveData saveData = Game.GetSaveData();
		
		if (saveData == null)
		{
			print("cannot buy decoration because savegame is null!");
			return;
		}
		
		if (saveData.stars < deco.price)
		{
			print("not enough stars to buy item");
			return;
		}
		
		// The bit is set and items refreshed before the stars are deducted; the game is saved
		// last.
		saveData.decoBitmask |= deco.bitFlag;
		UpdateItems();
		
		saveData.stars -= deco.price;
		
		Game.Save();
	}
	
	public static void HideAll()
	{
		foreach (DecorationItem item in instance.items)
		{
			item.gameObject.SetActiveRecursively(false);
		}
	}
}
