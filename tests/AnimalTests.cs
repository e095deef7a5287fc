/*
 * Plays the shelter through the test player to check animals: each box holds an animal of its
 * type, and the cat wanders between inside targets until its door lets it out. Its properties must
 * survive a save and reload, and a cheat field spawns an animal by prefab number. Other facts
 * cover the condition bar and hearts when a box is in focus, and the ball game in the outdoor
 * area: when it starts, when it is refused and when it is ended. AnimalBox.GetNewTarget is checked
 * for how it picks the next target from the door, the animal's spot and the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AnimalTests : GameTest
{
	static Animal Pet(string box) { return Box(box).GetAnimal(); }
	static AnimalTarget Goal(Animal a) { return (AnimalTarget)a.GetFollower().target; }
	static AnimalTarget Spot(string box, AnimalTargetType type) { return Box(box).GetTargetByType(type); }

	/// <summary>
	/// This shared setup takes the ball from the tools shelf into the inventory, opens the dog's
	/// door and gives the dog five seconds to walk out.
	/// </summary>
	void BallInTheBagAndTheDogOutside()
	{
		NewGame();
		FlyTo("ShelfTools");
		Drag("Ball", "Inventory");
		FlyBack();
		Tap("BoxDog/Door");
		Wait(5);
	}

	// Job 07: animals
	[Fact]
	public void Job07_BoxesGetAnimalsThatWalkByTheirDoorRules()
	{
		NewGame();
		Animal cat = Pet("BoxCat");
		Assert.Equal(AnimalType.Cat, cat.props.properties.animalType);
		Assert.Equal(AnimalType.Dog, Pet("BoxDog").props.properties.animalType);
		HashSet<AnimalTarget> seen = new HashSet<AnimalTarget>();
		// Twenty one-second samples check that the cat stays inside yet visits more than two
		// targets, so it keeps moving.
		for (int i = 0; i < 20; i++)
		{
			Wait(1);
			Assert.True(Goal(cat).IsInside());
			seen.Add(Goal(cat));
		}
		Assert.True(seen.Count > 2);
		Tap("BoxCat/Door");
		Wait(5);
		Assert.Equal(AnimalTargetType.Outdoor, Goal(cat).type);
		Assert.True(cat.GetFollower().IsAtTarget());
		// The second tap closes the door, and ten seconds later the cat is still outdoors, so
		// closing the door doesn't call it back.
		Tap("BoxCat/Door");
		Wait(10);
		Assert.False(Obj("BoxCat").GetComponentInChildren<Door>().GetOpen());
		Assert.Equal(AnimalTargetType.Outdoor, Goal(cat).type);

		// A changed weight checks that properties, not only ids, come back from the save in slot
		// 1.
		cat.props.properties.weight = 9;
		int prefab = cat.props.prefabId, id = cat.props.id;
		SaveAndQuit();
		PlaySlot(1);
		cat = Pet("BoxCat");
		Assert.Equal(prefab, cat.props.prefabId);
		Assert.Equal(id, cat.props.id);
		Assert.Equal(9, cat.props.properties.weight);

		// Emptying the dog box lets the spawned animal land there, and the last line reads its
		// prefab number 2 from that box.
		Game.GetAnimalFactory().RemoveAnimal(Pet("BoxDog").props.id);
		GameObject cheat = Find<CheatButtonsSwitch>().cheatButtonAnimals;
		cheat.SetActiveRecursively(true);
		cheat.GetComponentInChildren<UITextField>().text = "2";
		Wait(0.1f);
		Tap("CheatAnimalButton");
		Assert.Equal(2, Pet("BoxDog").props.prefabId);
	}

	// Job 10: animal condition bar and hearts
	[Fact]
	public void Job10_ConditionBarAndHeartsShowForTheAnimalInFocus()
	{
		NewGame();
		UIProgressBar bar = Find<AnimalTotalCondition>().GetComponentsInChildren<UIProgressBar>(true)[0];
		ParticleSystem hearts = Obj("World").GetComponentsInChildren<ParticleSystem>(true)[0];
		Animal cat = Pet("BoxCat");
		Assert.False(bar.gameObject.active);
		FlyTo("ShelfFood");
		Drag("CatFood", "Inventory");
		FlyBack();
		FlyTo("BoxCat");
		Assert.True(bar.gameObject.active);
		// The bar shows the focused animal's overall condition both before and after feeding.
		Assert.Equal(cat.props.GetOverallAnimalCondition(), bar.fill);
		Assert.False(hearts.gameObject.active);
		// Dropping food on the box feeds the cat and starts the hearts.
		Drag("CatFood", "BoxCat");
		Assert.Equal(cat.props.GetOverallAnimalCondition(), bar.fill);
		Assert.True(hearts.gameObject.active && hearts.IsAlive());
		FlyBack();
		Assert.False(bar.gameObject.active);
	}

	// Job 12: outdoor play
	[Fact]
	public void Job12_PlayItemNearAnOutdoorAnimalStartsPlay()
	{
		BallInTheBagAndTheDogOutside();
		Animal dog = Pet("BoxDog");
		int activity = dog.props.properties.activity;
		Drag("Ball", "OutdoorArea");
		Assert.Same(Find<OutdoorArea>(), MinigameManager.GetActiveGame());
		Assert.Equal(AnimalTargetType.Play, Goal(dog).type);
		Wait(3);
		Assert.Null(MinigameManager.GetActiveGame());
		Assert.True(dog.props.hasPlayedToday);
		// Three seconds of play end the game. They also raise activity by 3, count one ball game
		// and put the ball back in the inventory.
		Assert.Equal(activity + 3, dog.props.properties.activity);
		Assert.Equal(1, Save.achievementData.numPlayedBallGame);
		Assert.Equal(ItemState.InventoryItem, Item("Ball").GetItemState());
	}

	[Fact]
	public void NewTargetsKeepToTheDoorAndTheCamera()
	{
		NewGame();
		AnimalBox box = Box("BoxCat");
		Animal cat = box.GetAnimal();
		AnimalTarget pose = Spot("BoxCat", AnimalTargetType.Pose), door = Spot("BoxCat", AnimalTargetType.Door);
		AnimalTarget outdoor = Spot("BoxCat", AnimalTargetType.Outdoor);
		// With the door shut, fifty draws from the pose all stay inside, which covers the random
		// choices.
		for (int i = 0; i < 50; i++)
			Assert.True(box.GetNewTarget(pose).IsInside());
		Assert.Same(outdoor, box.GetNewTarget(outdoor));
		box.GetComponentInChildren<Door>().SetOpen(true);
		// With the door open and the camera away, an animal inside is sent to the door.
		Assert.Same(door, box.GetNewTarget(pose));
		cat.GetFollower().target = door;
		// An animal still heading for the door keeps the door as its target. Once it is set onto
		// the door, its next target is outdoors.
		Assert.Same(door, box.GetNewTarget(door));
		cat.SetToTarget(door);
		Assert.Same(outdoor, box.GetNewTarget(door));
		Assert.Same(outdoor, box.GetNewTarget(outdoor));
		// With the camera on the box, animals are called in: outdoors leads to the door, the door
		// leads to a pose, and a pose stays a pose.
		CameraControl.GetInstance().InstantlySetTarget(box.GetComponent<CameraTarget>());
		Assert.Same(door, box.GetNewTarget(outdoor));
		Assert.Same(pose, box.GetNewTarget(pose));
		cat.SetToTarget(door);
		Assert.Same(pose, box.GetNewTarget(door));
		// A shut door keeps an outdoor animal outside even with the camera on the box.
		box.GetComponentInChildren<Door>().SetOpen(false);
		Assert.Same(outdoor, box.GetNewTarget(outdoor));
	}

	[Fact]
	public void OutdoorPlayIsRefusedWithNobodyOutsideOrTheWrongItemOrType()
	{
		NewGame();
		FlyTo("ShelfFood");
		Drag("CatFood", "Inventory");
		FlyTo("ShelfTools");
		Drag("Ball", "Inventory");
		FlyBack();
		// The first drop comes while both animals are inside. The cat is then let out and tried
		// with the ball and with the food.
		Drag("Ball", "OutdoorArea");
		Tap("BoxCat/Door");
		Wait(5);
		Drag("Ball", "OutdoorArea");
		Drag("CatFood", "OutdoorArea");
		Assert.Null(MinigameManager.GetActiveGame());
		Assert.Equal(AnimalTargetType.Outdoor, Goal(Pet("BoxCat")).type);
		Assert.Equal(ItemState.InventoryItem, Item("Ball").GetItemState());
		Assert.Equal(ItemState.InventoryItem, Item("CatFood").GetItemState());
		// Each refusal must leave its reason in the log.
		foreach (string why in new[] { "no animal found", "animal type cannot", "not a play item" })
			Assert.Contains(why, log.ToString());
	}

	[Fact]
	public void OutdoorPlayEndsWhenTheCameraCallsTheAnimalIn()
	{
		BallInTheBagAndTheDogOutside();
		Drag("Ball", "OutdoorArea");
		// Flying to the dog's box and confirming with OkButton calls the dog in. That ends the
		// game without marking the dog as having played.
		FlyTo("BoxDog");
		Tap("OkButton");
		Wait(5);
		Assert.Null(MinigameManager.GetActiveGame());
		Assert.False(Pet("BoxDog").props.hasPlayedToday);
		Assert.NotNull(player.Locate("StrokeButton"));
	}
}
