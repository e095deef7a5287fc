/*
 * Moves items between shelf, bar, animal boxes, ground and bin, and checks target fills, item
 * states, bar slots and what a save brings back. Fill reads a cat-box target's fill and State
 * reads an item's state. ToBar flies to a shelf, drags each item into the bar and flies back, so
 * every call leaves the camera at the overview.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : GameTest
{
	static int Fill(AnimalTargetType type) { return Box("BoxCat").GetTargetByType(type).fill; }
	static ItemState State(string item) { return Item(item).GetItemState(); }

	void ToBar(string shelf, params string[] items)
	{
		FlyTo(shelf);
		foreach (string item in items)
			Drag(item, "Inventory");
		FlyBack();
	}

	// Job 09: items
	[Fact]
	public void Job09_ItemsGoFromShelfToBarToBoxWorldAndBin()
	{
		NewGame();
		FlyTo("ShelfFood");
		Drag("CatFood", "Inventory");
		Drag("Water", "Inventory");
		ToBar("ShelfTools", "Broom");
		Assert.Equal(1, Save.achievementData.numFetchedWater);
		// Broom went in third, after CatFood and Water, so it sits in slot 2.
		Assert.Equal(2, Item("Broom").slot);
		FlyTo("BoxCat");
		Drag("Broom", "BoxCat");
		// Four food drops end at a food fill of 3, so drops beyond that do not count.
		for (int i = 0; i < 4; i++)
			Drag("CatFood", "BoxCat");
		Drag("Water", "BoxCat");
		Assert.Equal(3, Fill(AnimalTargetType.Food));
		Assert.Equal(1, Fill(AnimalTargetType.Drink));
		Assert.Equal(1, Fill(AnimalTargetType.Clean));
		// After the broom drop, the dirt bucket is in the bar.
		Assert.Equal(ItemState.InventoryItem, State("DirtBucket"));
		Wait(2);
		Tap("OkButton"); // the next quest's dialog
		FlyBack();
		// Binning returns the bucket to its shelf and counts toward the waste achievement; a
		// ground drop makes CatFood a world item that can be dragged back into the bar.
		Drag("DirtBucket", "Bin");
		Assert.Equal(ItemState.ShelfItem, State("DirtBucket"));
		Assert.Equal(1, Save.achievementData.numPutWasteToBin);
		Drag("Water", "ShelfFood");
		Assert.Equal(ItemState.ShelfItem, State("Water"));
		Drag("CatFood", "Ground");
		Assert.Equal(ItemState.WorldItem, State("CatFood"));
		Drag("CatFood", "Inventory");
		Assert.Equal(ItemState.InventoryItem, State("CatFood"));
	}

	[Fact]
	public void BoxDropsAreRefusedOutOfFocusForAnotherTypeWithAFullBarOrAnEmptyBox()
	{
		NewGame();
		FlyTo("ShelfFood");
		Drag("CatFood", "Inventory");
		Drag("DogFood", "Inventory");
		ToBar("ShelfTools", "Broom");
		// This drop happens before the camera reaches the box and is refused; dog food at the cat
		// box is refused as well, so the food fill stays 0.
		Drag("CatFood", "BoxCat");
		FlyTo("BoxCat");
		Drag("DogFood", "BoxCat");
		Assert.Equal(0, Fill(AnimalTargetType.Food));
		// Filling the remaining slots makes the bar full, so the broom, whose drop would bring the
		// dirt bucket into the bar, is refused with a notice.
		foreach (string item in new[] { "Water", "DogTreat", "Ball" })
			Item(item).SetItemState(ItemState.InventoryItem);
		Drag("Broom", "BoxCat");
		Assert.Equal(0, Fill(AnimalTargetType.Clean));
		Assert.Contains("text: Your bag is full", Screen());
		Tap("OkButton");
		// With the bucket already in the bar, the broom drop succeeds even though the bar is full
		// again.
		Item("Ball").SetItemState(ItemState.ShelfItem);
		Item("DirtBucket").SetItemState(ItemState.InventoryItem);
		Drag("Broom", "BoxCat");
		Assert.Equal(1, Fill(AnimalTargetType.Clean));
		// With its cat removed, the box refuses food, and every slotted item is still in the bar.
		Game.GetAnimalFactory().RemoveAnimal(Box("BoxCat").GetAnimal().props.id);
		Drag("CatFood", "BoxCat");
		Assert.Equal(0, Fill(AnimalTargetType.Food));
		Assert.All(Inventory.GetItems().Where(i => i.slot >= 0), i => Assert.Equal(ItemState.InventoryItem, i.GetItemState()));
		Assert.True(Inventory.IsFull());
	}

	[Fact]
	public void ItemsUnlockByQuestPurchaseAndCheatAndSpecialFoodFitsOnlyItsAnimal()
	{
		NewGame();
		Assert.True(Obj("CatFood") != null && Obj("DogTreat") != null);
		Assert.Null(Obj("CatTreat"));
		GameObject cheat = Find<CheatButtonsSwitch>().cheatButtonItems;
		cheat.SetActiveRecursively(true);
		Wait(0.1f);
		Tap("CheatItemsButton");
		Assert.NotNull(Obj("CatTreat"));
		ToBar("ShelfFood", "CatTreat", "DogTreat");
		FlyTo("BoxDog");
		Tap("OkButton");
		Wait(2);
		Animal dog = Box("BoxDog").GetAnimal();
		int attitude = dog.props.properties.attitude;
		// The cat treat is refused, and so is the dog treat while the dog follows a spot that is
		// no animal target or the food target; after 8 seconds the same drop is accepted, adds 2
		// attitude and sends the dog to its special food target.
		Drag("CatTreat", "Dog(Clone)");
		TargetObject spot = new GameObject("Spot").AddComponent<TargetObject>(); // no animal target
		spot.moveSpeed = 0;
		dog.GetFollower().target = spot;
		Drag("DogTreat", "Dog(Clone)");
		dog.GetFollower().target = Box("BoxDog").GetTargetByType(AnimalTargetType.Food); // away from its pose
		Drag("DogTreat", "Dog(Clone)");
		Assert.False(dog.props.gotSpecialFoodToday);
		Wait(8);
		Drag("DogTreat", "Dog(Clone)");
		Assert.True(dog.props.gotSpecialFoodToday);
		Assert.Equal(attitude + 2, dog.props.properties.attitude);
		Assert.Equal(AnimalTargetType.SpecialFood, ((AnimalTarget)dog.GetFollower().target).type);
	}

	[Fact]
	public void BarSlotsFillInOrderOverflowToTheShelfAndComeBackFromTheSave()
	{
		NewGame();
		// Of the items on active shelves, the first six take slots 0 to 5, and the seventh finds
		// no slot and stays on its shelf.
		Item[] items = Inventory.GetItems().Where(i => i.transform.parent.gameObject.active).ToArray();
		foreach (Item item in items)
			item.SetItemState(ItemState.InventoryItem);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, -1 }, items.Select(i => i.slot));
		Assert.Equal(ItemState.ShelfItem, items[6].GetItemState());
		// Moving item 2 into the world frees slot 2, which item 6 then takes.
		items[2].SetItemState(ItemState.WorldItem);
		items[6].SetItemState(ItemState.InventoryItem);
		Assert.Equal(2, items[6].slot);
		items[0].SetItemState(ItemState.ShelfItem);
		// The slots are captured with slot 0 free again and must match after saving and reloading
		// slot 1.
		int[] slots = Inventory.GetItemSlots();
		SaveAndQuit();
		PlaySlot(1);
		Assert.Equal(slots, Inventory.GetItemSlots());
		Assert.All(items, i => Assert.Equal(i.slot < 0 ? ItemState.ShelfItem : ItemState.InventoryItem, i.GetItemState()));
		items[0].SetItemState(ItemState.InventoryItem); // in the bar, but not among the saved slots
		// Applying the saved slots sends any bar item not listed in them back to its shelf.
		Inventory.SetItemSlots(slots);
		Assert.Equal(ItemState.ShelfItem, items[0].GetItemState());
	}
}
