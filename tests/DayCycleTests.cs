/*
 * Checks DayCycle. The day clock counts milliseconds during play and pauses while the in-game menu
 * is open. A day ends after 150 s with a dog in the shelter, or by the end-day button once that is
 * allowed. Day end clears daily flags, heals, refills an emptied box and saves the day. Streak
 * counters need every occupied box cared for, while a free box is skipped.
 */
using UnityEngine;
using Xunit;

public class DayCycleTests : GameTest
{
	static SaveData SavedGame() { return (SaveData)SaveGameManager.LoadSaveGame("petworld.sav", typeof(SaveData)); }

	/// <summary>
	/// Sets each named target of a box to full, as if it had been cared for that day.
	/// </summary>
	static void Fill(string box, params AnimalTargetType[] types)
	{
		foreach (AnimalTargetType t in types)
			Box(box).GetTargetByType(t).fill = 1;
	}

	// Job 14: day cycle
	[Fact]
	public void Job14_TheDayRunsAndEndsByTimeOrByTheTrigger()
	{
		NewGame();
		DayCycle day = Game.GetDayCycle();
		float ms = day.accumulatedMs;
		Wait(2);
		// Two seconds of play add about 2000 ms, and the range allows for frame steps.
		Assert.InRange(day.accumulatedMs - ms, 1900, 2100);
		Tap("IngameMenuButton");
		ms = day.accumulatedMs;
		Wait(5);
		Assert.Equal(ms, day.accumulatedMs);
		Tap("CloseButton");
		// The button isn't allowed yet, so the day stays at 1.
		Tap("EndDayButton");
		Assert.Equal(1, day.day);
		Animal cat = Box("BoxCat").GetAnimal();
		cat.props.checkedToday = true;
		cat.props.properties.health = 10;
		Save.achievementData.perfectlyCaredDays = 4;
		// The test waits until half a second before 150 s, and the next second crosses the end of
		// the day.
		Wait(149.5f - day.accumulatedMs / 1000);
		Assert.Equal(1, day.day);
		Wait(1);
		Assert.Equal(2, day.day);
		Assert.True(day.accumulatedMs < 1000);
		Assert.False(cat.props.checkedToday);
		// Day end clears the daily check, sets health to the healed value and resets the cared
		// streak.
		Assert.Equal(Properties.healthHealed, cat.props.properties.health);
		Assert.Equal(0, Save.achievementData.perfectlyCaredDays);
		Save.dayEndAllowed = true;
		Game.GetAnimalFactory().RemoveAnimal(cat.props.id);
		Tap("EndDayButton");
		Assert.Equal(3, day.day);
		// The emptied cat box gets a new animal at the end of the day.
		Assert.False(Box("BoxCat").IsFree());
		Assert.Equal(3, SavedGame().day);
	}

	[Fact]
	public void StreaksNeedEveryOccupiedBoxAndBonusTimeCountsOncePerType()
	{
		NewGame();
		DayCycle day = Game.GetDayCycle();
		AchievementData data = Save.achievementData;
		Game.GetQuestHandler().SetQuestActive(8, QuestState.Finished);
		Save.dayEndAllowed = true;
		// Cared in both boxes, cleaned in one; then a free box does not count; then one unfed box.
		Fill("BoxCat", AnimalTargetType.Food, AnimalTargetType.Drink, AnimalTargetType.Clean);
		Fill("BoxDog", AnimalTargetType.Food, AnimalTargetType.Drink);
		Tap("EndDayButton");
		Assert.Equal(1, data.perfectlyCaredDays);
		Assert.Equal(0, data.perfectlyCleanedDays);
		// Day end empties the targets again.
		Assert.Equal(0, Box("BoxCat").GetTargetByType(AnimalTargetType.Food).fill);
		Game.GetAnimalFactory().RemoveAnimal(Box("BoxDog").GetAnimal().props.id);
		Fill("BoxCat", AnimalTargetType.Food, AnimalTargetType.Drink, AnimalTargetType.Clean);
		Tap("EndDayButton");
		// The free dog box is skipped, so the cat box alone makes a day that is both cared and
		// cleaned.
		Assert.Equal(2, data.perfectlyCaredDays);
		Assert.Equal(1, data.perfectlyCleanedDays);
		Fill("BoxCat", AnimalTargetType.Food, AnimalTargetType.Clean);
		Fill("BoxDog", AnimalTargetType.Food, AnimalTargetType.Drink, AnimalTargetType.Clean);
		Tap("EndDayButton");
		// The cat box lacks drink, so the cared streak falls to 0, while both boxes are cleaned
		// and the clean streak reaches 2.
		Assert.Equal(0, data.perfectlyCaredDays);
		Assert.Equal(2, data.perfectlyCleanedDays);

		// Two dogs: the dog bonus (30 s) counts once, 150 s in all.
		Animal cat = Box("BoxCat").GetAnimal();
		cat.props.properties.animalType = AnimalType.Dog;
		Wait(149.5f - day.accumulatedMs / 1000);
		Assert.Equal(4, day.day);
		Wait(1);
		Assert.Equal(5, day.day);
		// No dog: no bonus, 120 s; no guest for a type no longer allowed.
		cat.props.properties.animalType = AnimalType.Cat;
		Game.GetAnimalFactory().allowedPremiumTypes = new AnimalType[0];
		Game.GetAnimalFactory().RemoveAnimal(Box("BoxDog").GetAnimal().props.id);
		Wait(119.5f - day.accumulatedMs / 1000);
		Assert.Equal(5, day.day);
		Wait(1);
		Assert.Equal(6, day.day);
		Assert.True(Box("BoxDog").IsFree());
		Assert.False(Box("BoxCat").IsFree());
	}
}
