/*
 * Drives the achievements popup with simulated taps and drags. It checks that the thirteen entries
 * scroll and that only entries in view are active. Claiming a fulfilled entry adds a star, and the
 * claim must reach petworld.sav on disk. An entry's state must come from the list of completed ids
 * and its own counter together.
 */
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	// Job 16: achievements
	[Fact]
	public void Job16_TheListScrollsAndClaimingAddsStarsAndSaves()
	{
		NewGame();
		Tap("AchievementButton");
		AchievementsPopup popup = Find<AchievementsPopup>();
		Assert.Equal(13, popup.buttons.Length);
		Assert.Contains("text: Decorator", Screen());
		Assert.True(popup.buttons[0].bgDefault.gameObject.active);
		AchievementElement keeper = popup.buttons[7];
		Assert.False(keeper.gameObject.active);
		// Dragging from the first entry toward the close button scrolls the list on, so the first
		// entry leaves the view and entry 7 enters it.
		Drag("BgDefault", "CloseButton");
		Wait(2);
		Assert.False(popup.buttons[0].gameObject.active);
		Assert.Contains("text: Run the shelter for 1 days.", Screen());
		Assert.True(keeper.bgFulfilled.gameObject.active);
		Tap("BgFulfilled");
		Assert.Equal(1, Save.stars);
		// The entry at index 7 is saved under id 8.
		Assert.Equal(new[] { 8 }, Save.achievementData.completedAchievements);
		Assert.True(keeper.bgCompleted.gameObject.active);
		Assert.False(keeper.bgFulfilled.gameObject.active);
		// Reading the file back shows the claim was written to disk and was not only kept in Save.
		SaveData saved = (SaveData)SaveGameManager.LoadSaveGame("petworld.sav", typeof(SaveData));
		Assert.Equal(1, saved.stars);
		Assert.Equal(new[] { 8 }, saved.achievementData.completedAchievements);
	}

	[Fact]
	public void StateIsCompletedOnlyWhenFulfilledAndClaimed()
	{
		NewGame();
		Tap("AchievementButton");
		FetchWater water = Find<FetchWater>();
		AchievementData data = Save.achievementData;
		Assert.Equal(AchievementState.Default, water.GetStateFromSavegame());
		// A completed id alone is not enough: with no water fetched, the state stays Default.
		data.completedAchievements = new[] { water.id };
		Assert.Equal(AchievementState.Default, water.GetStateFromSavegame());
		data.numFetchedWater = 1;
		Assert.Equal(AchievementState.Completed, water.GetStateFromSavegame());
		// With the counter met but only another id in the list, the entry is Fulfilled, ready to
		// claim, not Completed.
		data.completedAchievements = new[] { water.id + 1 };
		Assert.Equal(AchievementState.Fulfilled, water.GetStateFromSavegame());
	}

	[Fact]
	public void ScrollingStopsAtBothEndsOfTheList()
	{
		NewGame();
		Tap("AchievementButton");
		AchievementsPopup popup = Find<AchievementsPopup>();
		for (int i = 0; i < 5; i++)
			Drag("BgDefault", "CloseButton");
		Wait(3);
		// Five drags overshoot, so the offset stops at 13 entries of 160 less 384, which is 1696.
		Assert.Equal(13 * 160 - 384, popup.container.offset.y);
		Assert.True(popup.buttons[12].gameObject.active);
		for (int i = 0; i < 5; i++)
			Drag("CloseButton", "BgDefault");
		Wait(3);
		Assert.Equal(0, popup.container.offset.y);
		Assert.True(popup.buttons[0].gameObject.active);
	}
}
