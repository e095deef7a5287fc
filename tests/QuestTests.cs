/*
 * Drives the quest chain by setting animal and save fields directly to meet each condition, then
 * reading the active quest from the quest handler. Finished asserts that the given quest has
 * finished. It then waits 2.5 seconds for the next dialog and closes it, which must leave the new
 * quest in progress. So each caller meets a quest's conditions just before calling it.
 */
using UnityEngine;
using Xunit;

public class QuestTests : GameTest
{
	static Quest Active { get { return Game.GetQuestHandler().GetActiveQuest(); } }

	/// <summary>Checks that the active quest is finished, then waits for the next one's dialog and closes it.</summary>
	void Finished(int id, string nextText)
	{
		// The short wait gives the handler a chance to check conditions before the state is read.
		Wait(0.1f);
		Assert.Equal(id, Active.id);
		Assert.Equal(QuestState.Finished, Active.state);
		Wait(2.5f);
		Assert.True(Screen().Contains("text: " + nextText), Screen());
		Tap("OkButton");
		Assert.Equal(QuestState.InProgress, Active.state);
	}

	// Job 15: quests
	[Fact]
	public void Job15_QuestsStartFinishAndFollowEachOther()
	{
		NewGame();
		Assert.Equal(1, Active.id);
		// Item 1 is enabled from quest 1 on, while item 7 appears only once quest 2 starts,
		// together with item 4.
		Assert.Contains(1, Save.enabledItems);
		FlyTo("ShelfFood");
		Drag("CatFood", "Inventory");
		Drag("Water", "Inventory");
		FlyBack();
		FlyTo("BoxCat");
		Drag("CatFood", "BoxCat");
		Assert.Equal(QuestState.InProgress, Active.state);
		Drag("Water", "BoxCat");
		// Food and water finish quest 1 and allow ending the day; the next dialog is not up after
		// 1 second but is after 2.
		Assert.Equal(QuestState.Finished, Active.state);
		Assert.True(Save.dayEndAllowed);
		Wait(1);
		Assert.Equal(PopupType.None, OpenPopup);
		Wait(1);
		Assert.Contains("text: Well done! End the day.", Screen());
		Tap("OkButton");
		Assert.DoesNotContain(7, Save.enabledItems);
		// Ending the day finishes quest 2 and starts quest 3, which the save written when the menu
		// opens holds as in progress.
		Tap("EndDayButton");
		Finished(2, "Brush the cat and give it a treat.");
		Assert.Contains(7, Save.enabledItems);
		Assert.Contains(4, Save.enabledItems);
		Tap("IngameMenuButton");
		SaveData saved = (SaveData)SaveGameManager.LoadSaveGame("petworld.sav", typeof(SaveData));
		Assert.Equal(3, saved.questId);
		Assert.Equal(QuestState.InProgress, saved.questState);
	}

	[Fact]
	public void QuestsThreeToEightRunTheirConditionsAndActions()
	{
		NewGame();
		Animal cat = Box("BoxCat").GetAnimal(), dog = Box("BoxDog").GetAnimal();
		// Tapping the board before inspection is allowed leaves the cat unchecked.
		Tap("BoxCat/Board"); // no inspection yet
		Assert.False(cat.props.checkedToday);
		// 3: brushed, treat, healed; finishing enables visitors with special visitor 1.
		Game.GetQuestHandler().SetQuestActive(3, QuestState.InProgress);
		cat.props.gotBrushedToday = true;
		cat.props.illness = AnimalIllness.Schnupfen;
		cat.props.gotSpecialFoodToday = true;
		Wait(0.5f);
		// The cat is still ill, so quest 3 waits until its illness is set to healed.
		Assert.Equal(QuestState.InProgress, Active.state);
		cat.props.illness = AnimalIllness.Healed;
		Finished(3, "A visitor is looking for a cat.");
		// Finishing quest 3 sets visitor 1 for the day cycle.
		Assert.Equal(1, Game.GetDayCycle().npcId);

		// 4: its day-end action enables visitors; a match finishes it.
		Save.npcsEnabled = false;
		Save.dayEndAllowed = true;
		Tap("EndDayButton");
		Assert.True(Save.npcsEnabled);
		// One matched cat finishes quest 4, and finishing it allows inspections.
		Save.npcMatchedAnimalsCount[(int)AnimalType.Cat] = 1;
		Finished(4, "Buy a decoration");
		Assert.True(Save.inspectionAllowed);

		// 5: a decoration (the dog is premium already).
		Save.decoBitmask = 4;
		Finished(5, "Play ball with a dog outside.");

		// 6: played, the ball in the bar, every dog outside.
		FlyTo("ShelfTools");
		Drag("Ball", "Inventory");
		FlyBack();
		dog.props.hasPlayedToday = true;
		Wait(0.5f);
		// Having played with the ball in the bar is not enough while the dog is not outside.
		Assert.Equal(QuestState.InProgress, Active.state);
		dog.SetToTarget(Box("BoxDog").GetTargetByType(AnimalTargetType.Outdoor));
		Finished(6, "Keep your cats fit and healthy.");

		// 7: every cat within the range; 8, the last: every animal checked at its board.
		cat.props.properties = new Properties { animalType = AnimalType.Cat, weight = 5, furcare = 4, activity = 4, attitude = 4, health = 8 };
		Finished(7, "Check all your animals.");

		// Quest 8 needs both boards tapped, so the cat alone leaves it in progress; after the last
		// quest nothing is scheduled and no dialog opens.
		Tap("BoxCat/Board");
		Wait(0.1f);
		Assert.Equal(QuestState.InProgress, Active.state);
		Tap("BoxDog/Board");
		Wait(0.1f);
		Assert.Equal(QuestState.Finished, Active.state);
		Wait(3);
		Assert.False(Game.GetQuestHandler().questScheduled);
		Assert.Equal(PopupType.None, OpenPopup);
	}

	[Fact]
	public void ConditionsNeedAnimalsOfTheirTypeAndOneShotsSurviveAFailureBefore()
	{
		NewGame();
		Animal cat = Box("BoxCat").GetAnimal(), dog = Box("BoxDog").GetAnimal();
		// The cat's starting values are kept to give to the dog later.
		Properties unfit = cat.props.properties;
		Properties fit = new Properties { animalType = AnimalType.Cat, weight = 5, furcare = 4, activity = 4, attitude = 4, health = 8 };
		ConditionProperties props = Find<ConditionProperties>();
		Quest quest = props.GetComponent<Quest>();
		// Quest 7 with a one-shot behind: the newest cat (the dog made one) is fit, the older not.
		ConditionClickDayEnd click = quest.gameObject.AddComponent<ConditionClickDayEnd>();
		dog.props.properties = fit;
		ConditionClickDayEnd.dayEnded = true;
		// With the day-end flag set but the older cat unfit, the quest fails and the flag
		// survives; once only the last animal counts, the quest passes and uses up the flag, so
		// the click condition alone is then false.
		Assert.False(quest.AreConditionsFulfilled());
		Assert.True(ConditionClickDayEnd.dayEnded);
		props.checkOnlyLastAnimal = true;
		Assert.True(quest.AreConditionsFulfilled());
		Assert.False(click.IsFulfilled());
		// Swapping the values fails again, since only the last animal is checked.
		cat.props.properties = fit;
		dog.props.properties = unfit;
		Assert.False(props.IsFulfilled());

		ConditionHealedAllAnimals healed = Find<ConditionHealedAllAnimals>();
		// An ill cat counts as healed once health reaches 10, not at 9.
		cat.props.illness = AnimalIllness.Schnupfen;
		cat.props.properties.health = 9;
		Assert.False(healed.IsFulfilled());
		cat.props.properties.health = 10;
		Assert.True(healed.IsFulfilled());
		Assert.False(Find<ConditionHasItem>().IsFulfilled());

		// No animals of the type: false, not vacuously true.
		Game.GetAnimalFactory().RemoveAnimal(cat.props.id);
		Game.GetAnimalFactory().RemoveAnimal(dog.props.id);
		QuestCondition[] perAnimal = { props, healed, Find<ConditionGotBrushed>(), Find<ConditionGotLeckerli>(),
			Find<ConditionAllAtTarget>(), Find<ConditionCheckedAllAnimals>(), Find<ConditionTargetFill>(), Find<ConditionHasPlayed>() };
		Assert.All(perAnimal, c => Assert.False(c.IsFulfilled()));
	}

	[Fact]
	public void ADayEndClickedInAnEarlierGameDoesNotFinishQuestTwo()
	{
		NewGame();
		// The day end clicked in slot 1 must not carry into slot 2's game, where quest 2 stays in
		// progress after quest 1 finishes.
		Save.dayEndAllowed = true;
		Tap("EndDayButton");
		SaveAndQuit();
		PlaySlot(2);
		Tap("OkButton");
		// Filling food and drink directly meets quest 1.
		Box("BoxCat").GetTargetByType(AnimalTargetType.Food).fill = 1;
		Box("BoxCat").GetTargetByType(AnimalTargetType.Drink).fill = 1;
		Finished(1, "Well done! End the day.");
		Wait(1);
		Assert.Equal(2, Active.id);
		Assert.Equal(QuestState.InProgress, Active.state);
	}

	[Fact]
	public void ALoadedGameContinuesTheScheduledQuest()
	{
		NewGame();
		Box("BoxCat").GetTargetByType(AnimalTargetType.Food).fill = 1;
		Box("BoxCat").GetTargetByType(AnimalTargetType.Drink).fill = 1;
		// Quest 1 finishes before the save, so loading keeps it finished and the next dialog still
		// follows within 2 seconds.
		Wait(0.1f);
		SaveAndQuit();
		PlaySlot(1);
		Assert.Equal(QuestState.Finished, Active.state);
		Wait(2);
		Assert.Equal(2, Active.id);
		Assert.Contains("text: Well done! End the day.", Screen());
	}
}
