using UnityEngine;

/// <summary>
/// The board beside a box; it is only switched on while the box holds an animal. Once inspection
/// is allowed, a tap on it marks that animal as checked today.
/// </summary>
public class InspectionBoard : MonoBehaviour
{
	public void OnUserClick()
	{
		if (!Game.GetSaveData().inspectionAllowed)
			return;

		Animal animal = transform.parent.GetComponent<AnimalBox>().GetAnimal();
		animal.props.checkedToday = true;
		Debug.Log("animal checked: " + animal.props.nameLocaId);
	}
}
