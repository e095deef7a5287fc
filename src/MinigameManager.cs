using UnityEngine;

/// <summary>
/// Starts and stops the minigames; one runs at a time. Stroking is the StrokeMinigame prefab;
/// outdoor play sends the animal to the area's Play target, put where the toy lies.
/// </summary>
public class MinigameManager : MonoBehaviour
{
	public StrokeMinigame strokeGamePrefab;

	static MinigameManager instance;
	static MonoBehaviour activeGame;

	static Animal playAnimal;
	static Item playItem;
	static AnimalTarget playTarget;

	public MinigameManager()
	{
		instance = this;
	}

	public static void StartGame(MinigameType _type, Animal _animal, Item _item, OutdoorArea _area)
	{
		StopGame();
		Debug.Log("starting minigame: " + _type);

		switch (_type)
		{
		case MinigameType.Stroke:
			StrokeMinigame game = (StrokeMinigame)Instantiate(instance.strokeGamePrefab);
			activeGame = game;
			game.Setup(_animal, _item);
			break;

		case MinigameType.PlayOutdoor:
			playTarget = GetPlayTarget(_area);
			playTarget.transform.position = _item.GetWorldSpacePos();
			playAnimal = _animal;
			playItem = _item;
			activeGame = _area;
			_animal.GetFollower().target = playTarget;
			break;

		default:
			Debug.LogWarning("minigame is not supported: " + _type);
			break;
		}
	}

	static AnimalTarget GetPlayTarget(OutdoorArea _area)
	{
		foreach (AnimalTarget target in _area.GetComponentsInChildren<AnimalTarget>(true))
		{
			if (target.type == AnimalTargetType.Play)
				return target;
		}
		return null;
	}

	/// <summary>
	/// Ends and removes the running game; safe with none.
	/// </summary>
	public static void StopGame()
	{
		if (activeGame is StrokeMinigame)
		{
			Destroy(activeGame.gameObject);
		}

		activeGame = null;
		playAnimal = null;
		playItem = null;
		playTarget = null;
	}

	public static MonoBehaviour GetActiveGame()
	{
		return activeGame;
	}

	public void Update()
	{
		if (playAnimal == null)
			return;

		TargetFollower follower = playAnimal.GetFollower();
		// An animal called away from the toy (the camera at its box) ends the game unplayed.
		if (follower.target != playTarget)
			StopGame();
		else if (follower.IsAtTarget())
		{
			Debug.Log("animal reached the toy");
			playAnimal.props.hasPlayedToday = true;
			Game.GetSaveData().achievementData.numPlayedBallGame++;
			playAnimal.UseItem(playItem);
			playItem.SetItemState(ItemState.InventoryItem);
			StopGame();
		}
	}
}
