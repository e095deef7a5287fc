/*
 * Checks the in-game menu, popup requests by behaviour, the stars counter with its particle, and
 * the cheat buttons. Most steps go through taps, while the popup test calls
 * MenuController.ShowPopup directly to compare popup instances.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// Job 06: in-game menu and back to the main menu
	[Fact]
	public void Job06_IngameMenuSavesAndBackToMenuResetsTheScene()
	{
		NewGame();
		Save.stars = 5;
		Tap("IngameMenuButton");
		Assert.Equal(PopupType.IngameMenu, OpenPopup);
		// Opening the menu writes the save, so the slot 1 file already holds the 5 stars.
		Assert.Contains("<stars>5</stars>", File.ReadAllText(Path.Combine(dataDir, "petworld.sav")));
		// A second tap on the menu button closes the menu.
		Tap("IngameMenuButton");
		Assert.Equal(PopupType.None, OpenPopup);
		Tap("IngameMenuButton");
		Tap("BackToMenuButton");
		Wait(1);
		Assert.Equal(PopupType.MainMenu, OpenPopup);
		// Returning to the main menu restores the menu camera, clears the save data and removes
		// animals and in-game objects; a save after that only logs a message.
		Assert.Same(Obj("MenuCamera").GetComponent<CameraTarget>(), CameraControl.GetInstance().currentTarget);
		Assert.False(Game.GetMenuController().isIngame);
		Assert.Null(Save);
		Assert.Empty(Game.GetAnimalFactory().animals);
		Assert.Null(Obj("Cat(Clone)"));
		Assert.Null(Obj("IngameMenuButton"));
		Assert.Null(Obj("QuestHandler"));
		Assert.Null(Obj("DayCycle"));
		Game.Save();
		Assert.Contains("cannot save game because we are no longer in the game", log.ToString());
	}

	// A request for the open popup's type skips, reopens or closes it by its behaviour; another
	// type replaces it.
	[Fact]
	public void PopupRequestsFollowTheirBehaviour()
	{
		NewGame();
		MenuController menu = Game.GetMenuController();
		Tap("IngameMenuButton");
		Popup first = menu.GetPopup();
		// Skip keeps the same instance; Reopen destroys it and opens a new one, so the old
		// reference compares equal to null as destroyed Unity objects do.
		menu.ShowPopup(PopupType.IngameMenu, PopupBehavior.SkipIfAlreadyPresent);
		Assert.Same(first, menu.GetPopup());
		menu.ShowPopup(PopupType.IngameMenu, PopupBehavior.ReopenIfAlreadyPresent);
		Wait(0.1f);
		Assert.True(first == null);
		Assert.Equal(PopupType.IngameMenu, OpenPopup);
		// Close on the open type closes it; the second Close call, with nothing open, opens the
		// menu, and Help then replaces it, leaving one Popup.
		menu.ShowPopup(PopupType.IngameMenu, PopupBehavior.CloseIfAlreadyPresent);
		Assert.Equal(PopupType.None, OpenPopup);
		menu.ShowPopup(PopupType.IngameMenu, PopupBehavior.CloseIfAlreadyPresent);
		Wait(0.5f);
		Tap("HelpButton");
		Assert.Equal(PopupType.HelpPopup, OpenPopup);
		Assert.Single(Object.FindObjectsOfType(typeof(Popup)));
	}

	// Job 20: stars counter and its particle
	[Fact]
	public void Job20_StarsCounterAndParticle()
	{
		NewGame();
		GameObject particle = Stars.particle.gameObject;
		Assert.False(particle.active);
		// With 12 stars, collecting a fulfilled achievement plays the particle and adds one star,
		// shown as 13 once the popup closes; the particle is off again within 1.5 seconds.
		Save.stars = 12;
		Tap("AchievementButton");
		Drag("BgDefault", "CloseButton");
		Wait(2);
		Tap("BgFulfilled");
		Assert.True(particle.active);
		Tap("CloseButton");
		Assert.Equal("13", Obj("StarsText").GetComponent<UITextField>().text);
		Wait(1.5f);
		Assert.False(particle.active);
	}

	// Job 24: cheat buttons
	[Fact]
	public void Job24_CheatButtonsStartHiddenAndAddAnimalsAndItems()
	{
		// The cheat buttons exist only after their objects are activated.
		Assert.Null(Obj("CheatItemsButton"));
		Assert.Null(Obj("CheatAnimalButton"));
		NewGame();
		CheatButtonsSwitch cheats = Find<CheatButtonsSwitch>();
		cheats.cheatButtonItems.SetActiveRecursively(true);
		cheats.cheatButtonAnimals.SetActiveRecursively(true);
		Wait(0.1f);
		Tap("CheatItemsButton");
		// The item cheat enables 9 items, writes them to the save and shows CatTreat; the animal
		// cheat refills the emptied cat box with prefab 1, so the factory holds two animals again.
		Assert.Equal(9, Save.enabledItems.Length);
		Assert.NotNull(Obj("CatTreat"));
		Assert.Contains("<int>4</int>", File.ReadAllText(Path.Combine(dataDir, "petworld.sav")));
		AnimalFactory factory = Game.GetAnimalFactory();
		factory.RemoveAnimal(Box("BoxCat").GetAnimal().props.id);
		Tap("CheatAnimalButton");
		Assert.Equal(1, Box("BoxCat").GetAnimal().props.prefabId);
		Assert.Equal(2, factory.animals.Count);
	}
}
