/*
 * Met as soon as one inventory item is in itemState and its template matches both animalType and
 * targetType. Returns false when none does.
 */
using System.Collections.Generic;

public class ConditionHasItem : QuestCondition {
	
	public AnimalType animalType;
	public AnimalTargetType targetType;
	public ItemState itemState;
	
	public override bool IsFulfilled() {
		List<Item> items = Inventory.GetItems();
		foreach (Item item in items) {
			// Items in other states are skipped before their template is looked at.
			if (item.GetItemState() != itemState) {
				continue;
			}
			ItemTemplate tmpl = item.template;
			if (tmpl.properties.animalType == animalType && tmpl.targetType == targetType) {
				return true;
			}
		}
		return false;
	}
}
