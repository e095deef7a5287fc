/*
 * Checks save slots from the main menu: listing, new games in empty or unreadable slots, saving
 * and reloading, migrating a save that lacks later fields, and deleting. SaveFile maps slot 1 to
 * petworld.sav and other slots to petworld plus the number, in the per-test data directory. Label
 * reads the first text field under a named object.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class SaveGameTests : GameTest
{
	/// <summary>
	/// For example, slot 3 gives petworld3.sav.
	/// </summary>
	string SaveFile(int slot) { return Path.Combine(dataDir, slot == 1 ? "petworld.sav" : "petworld" + slot + ".sav"); }

	static string Label(string name) { return Obj(name).GetComponentInChildren<UITextField>().text; }

	// Job 02: save slots
	[Fact]
	public void Job02_PlayListsTheSaveSlots()
	{
		Tap("PlayButton");
		Wait(1);
		Assert.Equal("Shelter 1", Save.name);
		Tap("OkButton");
		Save.stars = 7;
		SaveAndQuit();
		// Slot 3 gets text that is not a save, so listing logs a corruption error and shows the
		// slot empty.
		File.WriteAllText(SaveFile(3), "not a save");
		Tap("PlayButton");
		Wait(1);
		Assert.Equal(PopupType.LoadAndSave, OpenPopup);
		Assert.Equal("Shelter 1", Label("Slot1Button"));
		// A filled slot shows its name, stars and a delete button; an empty slot shows neither.
		Assert.Equal("7", Label("Slot1StarsPanel"));
		Assert.NotNull(Obj("Slot1Delete"));
		Assert.Equal("Empty slot", Label("Slot2Button"));
		Assert.Null(Obj("Slot2Delete"));
		Assert.Null(Obj("Slot2StarsPanel"));
		// An unreadable save is listed empty, and choosing it starts a new game there.
		ExpectError("savegame seems to be corrupted");
		Assert.Equal("Empty slot", Label("Slot3Button"));
		// Choosing it starts a game whose shelter name carries the slot number.
		Tap("Slot3Button");
		Wait(1);
		Assert.Equal("Shelter 3", Save.name);
		Assert.True(Game.GetMenuController().isIngame);
		Assert.NotNull(Box("BoxCat").GetAnimal());
	}

	// Job 03: new game
	[Fact]
	public void Job03_EmptySlotStartsANewGame()
	{
		NewGame();
		SaveAndQuit();
		PlaySlot(2);
		Assert.Equal("Shelter 2", Save.name);
		Assert.True(Game.GetMenuController().isIngame);
		Assert.Null(Obj("UIMenu"));
		Assert.Null(Obj("DecoFountain"));
		// A new game opens quest 1's dialog, and the day clock advances once it is closed.
		Assert.Equal(PopupType.QuestDialog, OpenPopup);
		Assert.Contains("text: Feed the cat and give it water.", Screen());
		Assert.NotNull(Obj("CatFood"));
		Assert.Null(Obj("CatTreat"));
		Tap("OkButton");
		float time = Game.GetDayCycle().accumulatedMs;
		Wait(1);
		Assert.True(Game.GetDayCycle().accumulatedMs > time);
		Tap("IngameMenuButton");
		// Opening the in-game menu writes the slot 2 file.
		Assert.True(File.Exists(SaveFile(2)));
	}

	// Job 04: save and load
	[Fact]
	public void Job04_SaveAndLoadRestoresTheGameAndMigratesOldSaves()
	{
		NewGame();
		FlyTo("ShelfFood");
		Drag("CatFood", "Inventory");
		FlyBack();
		Animal cat = Box("BoxCat").GetAnimal();
		// These fields are changed from their new-game values so that the reload can show they
		// were restored.
		cat.props.properties.weight = 9;
		cat.props.hasPlayedToday = true;
		AnimalTarget food = Box("BoxCat").GetTargets().Find(t => t.type == AnimalTargetType.Food);
		food.fill = 2;
		Game.GetDayCycle().day = 3;
		Game.GetDayCycle().accumulatedMs = 50000;
		Save.stars = 4;
		int id = cat.props.id;
		int[] items = Save.enabledItems;
		SaveAndQuit();
		// An old save lacks the fields added later.
		string file = SaveFile(1);
		// Cutting out the whole achievement block; loading must still give empty achievement data.
		File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "<achievementData>.*</achievementData>", "", RegexOptions.Singleline));

		PlaySlot(1);
		Assert.Equal(PopupType.None, OpenPopup);
		cat = Box("BoxCat").GetAnimal();
		Assert.Equal(id, cat.props.id);
		Assert.Equal(9, cat.props.properties.weight);
		Assert.True(cat.props.hasPlayedToday);
		Assert.Equal(2, Box("BoxCat").GetTargets().Find(t => t.type == AnimalTargetType.Food).fill);
		Assert.NotNull(Box("BoxDog").GetAnimal());
		Assert.Equal(3, Game.GetDayCycle().day);
		// The clock keeps running after the load, so only a lower bound holds.
		Assert.True(Game.GetDayCycle().accumulatedMs >= 50000);
		Quest quest = Game.GetQuestHandler().GetActiveQuest();
		Assert.Equal(1, quest.id);
		Assert.Equal(QuestState.InProgress, quest.state);
		Assert.Equal(items, Save.enabledItems);
		Assert.Equal(1, Inventory.GetItemSlots()[0]);
		Assert.Equal(4, Save.stars);
		Assert.Empty(Save.achievementData.completedAchievements);
	}

	// Job 05: delete a save
	[Fact]
	public void Job05_DeleteAsksThenRemovesOrKeeps()
	{
		NewGame();
		SaveAndQuit();
		// Copying slot 1 fills slot 2 without playing it.
		File.Copy(SaveFile(1), SaveFile(2));
		Tap("PlayButton");
		Wait(1);
		Tap("Slot2Delete");
		Assert.Contains("text: Really delete this game?", Screen());
		// No keeps the file and closes the confirm; Yes deletes only slot 2 and refreshes the list
		// in place.
		Tap("NoButton");
		Assert.True(File.Exists(SaveFile(2)));
		Assert.Null(Obj("ConfirmDelete"));
		Tap("Slot2Delete");
		Tap("YesButton");
		Assert.False(File.Exists(SaveFile(2)));
		Assert.True(File.Exists(SaveFile(1)));
		Assert.Equal("Empty slot", Label("Slot2Button"));
		Assert.Null(Obj("Slot2Delete"));
		Assert.Equal(PopupType.LoadAndSave, OpenPopup);
	}

	// An unreadable save is listed as an empty slot that keeps its delete button; a missing file
	// loads as null; deleting the last save starts a new game in slot 1.
	[Fact]
	public void UnreadableSaveIsListedEmptyAndDeletingTheLastStartsANewGame()
	{
		// No file exists yet, so loading returns null.
		Assert.Null(SaveGameManager.LoadSaveGame("petworld.sav", typeof(SaveData)));
		// Cut-off XML in slot 2 is listed as empty with 0 stars but keeps its delete button.
		File.WriteAllText(SaveFile(2), "<SaveData><stars>");
		Tap("PlayButton");
		Wait(1);
		Assert.Equal(PopupType.LoadAndSave, OpenPopup);
		Assert.Equal("Empty slot", Label("Slot2Button"));
		Assert.Equal("0", Label("Slot2StarsPanel"));
		ExpectError("savegame seems to be corrupted");
		// Deleting it leaves no save at all, so the game starts a new one in slot 1.
		Tap("Slot2Delete");
		Tap("YesButton");
		Assert.False(File.Exists(SaveFile(2)));
		Assert.Equal("Shelter 1", Save.name);
		Assert.True(Game.GetMenuController().isIngame);
	}
}
