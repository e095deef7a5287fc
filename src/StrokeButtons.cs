using UnityEngine;

/// <summary>
/// Shows the brush and stroke buttons only in frames where StrokeStartTracker found the animal in
/// focus at its pose, and starts the stroke game for that animal.
/// </summary>
public class StrokeButtons : MonoBehaviour
{
	public static bool activeThisFrame;

	public GameObject brushButton;
	public GameObject strokeButton;

	public void LateUpdate()
	{
		if (brushButton.active != activeThisFrame)
		{
			brushButton.SetActiveRecursively(activeThisFrame);
			strokeButton.SetActiveRecursively(activeThisFrame);
		}
		activeThisFrame = false;
	}

	/// <summary>
	/// Brushing uses an enabled brush for the animal's type; without one the animal is stroked.
	/// </summary>
	public static void StartMinigame(bool _brush)
	{
		AnimalBox box = CameraControl.GetInstance().currentTarget.GetComponent<AnimalBox>();
		if (box == null || box.IsFree())
		{
			Debug.LogWarning("no animal in focus to stroke");
			return;
		}

		Animal animal = box.GetAnimal();
		Item item = _brush ? FindBrush(animal.props.properties.animalType) : null;
		MinigameManager.StartGame(MinigameType.Stroke, animal, item, null);
	}

	static Item FindBrush(AnimalType _type)
	{
		int[] enabledItems = Game.GetSaveData().enabledItems;
		foreach (Item item in Inventory.GetItems())
		{
			if (item.template.targetType == AnimalTargetType.StrokeBrush
				&& item.template.properties.animalType == _type
				&& System.Array.IndexOf(enabledItems, item.template.id) != -1)
			{
				return item;
			}
		}
		return null;
	}
}
