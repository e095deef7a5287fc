/*
 * Quest condition met when every animal whose type appears in types has been checked today. Both
 * counts are reset and recomputed on each call.
 */
using System.Collections.Generic;

public class ConditionCheckedAllAnimals : QuestCondition {
	public AnimalType[] types;
	public int numChecked;
	public int numAnimals;
	
	public override bool IsFulfilled() {
		numAnimals = 0;
		numChecked = 0;
		List<Animal> animals = Game.GetAnimalFactory().animals;
		foreach (Animal animal in animals) {
			AnimalProperties props = animal.props;
			// An animal is counted once per matching entry, so a type listed twice adds to both
			// counts equally and leaves the outcome unchanged.
			for (int i = 0; i < types.Length; i++) {
				if (props.properties.animalType == types[i]) {
					numAnimals++;
					if (props.checkedToday) {
						numChecked++;
					}
				}
			}
		}
		// No matching animals gives false, not a vacuous true.
		return numAnimals != 0 && numChecked == numAnimals;
	}
	
}
