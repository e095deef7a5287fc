/// <summary>
/// Quest action that marks each inventory item whose template matches both animalType and
/// targetType as enabled in the save. It then reapplies the saved enabled list to the scene items.
/// </summary>
public class ActionEnableItems : QuestAction {
	
	public AnimalType animalType;
	public AnimalTargetType targetType;
	
	public override void Execute() {
		var items = Inventory.GetItems();
		foreach (var item in items) {
			if (item.template.targetType == targetType &&
				item.template.properties.animalType == animalType) {
				ItemEnabler.EnableItemInSavegame(item);
			}
		}
		ItemEnabler.ActivateItemsFromSavegame();
	}
	
}
