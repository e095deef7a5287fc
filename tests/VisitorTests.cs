using UnityEngine;
using Xunit;

public class VisitorTests : GameTest
{
	/// <summary>A cat in perfect condition (overall 1).</summary>
	static Properties PerfectCat()
	{
		return new Properties { animalType = AnimalType.Cat, weight = 5, furcare = 10, activity = 10, attitude = 10, health = 10 };
	}

	// Job 13: visitors and matching
	[Fact]
	public void Job13_VisitorsComeAndGoAndTakeAMatchingAnimal()
	{
		NewGame();
		DayCycle day = Game.GetDayCycle();
		Wait(1);
		Assert.Equal(-1, day.npcId);
		Save.npcsEnabled = true;
		Save.specialNpcId = 2;
		Wait(0.5f);
		Assert.Equal(2, day.npcId);
		Assert.Equal(-1, Save.specialNpcId);
		FlyTo("BoxCat");
		Tap("NpcPortrait");
		Assert.Contains("text: The visitor wants another animal.", Screen());
		Tap("OkButton");
		Save.specialNpcId = 1;
		Wait(60);
		Assert.Equal(1, day.npcId);
		Tap("NpcPortrait");
		Assert.Contains("text: The animal needs more care first.", Screen());
		Tap("OkButton");
		Assert.Equal(2, Save.npcFailedAnimalsCount[(int)AnimalType.Cat]);
		Assert.Equal(0, Save.npcMatchedAnimalsCount[(int)AnimalType.Cat]);
		// Cared for in all else, the cat (Felix, 6) gets its weight of 5 by play: a stroke.
		Animal cat = Box("BoxCat").GetAnimal();
		Properties perfect = PerfectCat();
		perfect.weight = cat.props.properties.weight;
		cat.props.properties = perfect;
		WaitForStrokeButtons();
		Tap("BrushButton");
		Wait(1.2f);
		StrokeUntilDone(cat);
		Wait(1.5f);
		Tap("NpcPortrait");
		Assert.Contains("text: The visitor takes the animal home!", Screen());
		Assert.Equal(1, Save.npcMatchedAnimalsCount[(int)AnimalType.Cat]);
		Assert.True(Box("BoxCat").IsFree());
		Assert.Equal(-1, day.npcId);
	}

	[Fact]
	public void MatchingNeedsVisitorAndAnimalAndCountsStreaksAndChildren()
	{
		NewGame();
		AchievementData data = Save.achievementData;
		FlyTo("BoxCat");
		Tap("NpcPortrait"); // no visitor: nothing to match
		Assert.Equal(PopupType.None, OpenPopup);
		Save.npcsEnabled = true;
		Save.specialNpcId = 3;
		FlyBack();
		Tap("NpcPortrait"); // no animal in focus
		Assert.Equal(PopupType.None, OpenPopup);
		// Adult visitor 3, then child visitor 1: two in a row, one child.
		FlyTo("BoxCat");
		Box("BoxCat").GetAnimal().props.properties = PerfectCat();
		Tap("NpcPortrait");
		Save.specialNpcId = 1;
		Tap("OkButton");
		Game.GetAnimalFactory().CreateAnimal(0).props.properties = PerfectCat();
		Tap("NpcPortrait");
		Tap("OkButton");
		Assert.Equal(2, data.npcMatchingStreak);
		Assert.Equal(1, data.numSuccessfulChildMatchings);
		// Visitor 2 wants a dog: the fail ends the streak, the best one stays.
		Game.GetDayCycle().RemoveNpc();
		Save.specialNpcId = 2;
		Game.GetAnimalFactory().CreateAnimal(0).props.properties = PerfectCat();
		Wait(0.1f);
		Tap("NpcPortrait");
		Assert.Equal(0, data.npcMatchingStreak);
		Assert.Equal(2, data.bestNpcMatchingStreak);
		Assert.Equal(2, Save.npcMatchedAnimalsCount[(int)AnimalType.Cat]);
		Assert.False(Box("BoxCat").IsFree());
	}
}
