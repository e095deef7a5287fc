/*
 * Hides both cheat button groups, children included, when the scene starts.
 */
using UnityEngine;

public class CheatButtonsSwitch : MonoBehaviour 
{
	public GameObject cheatButtonItems;
	public GameObject cheatButtonAnimals;
	
	public void Start()
	{
		cheatButtonItems.SetActiveRecursively(false);
		cheatButtonAnimals.SetActiveRecursively(false);
	}
}
