/*
 * Quest condition met when the animals whose type lies between the two bound types also have every
 * property inside the inclusive rangeStart to rangeEnd bounds. Animals of other types are ignored.
 */
using System.Collections.Generic;

public class ConditionProperties : QuestCondition {
	
	public Properties rangeStart;
	public Properties rangeEnd;
	public bool checkOnlyLastAnimal;
	
	public int numInRange;
	public int numAnimals;
	
	public override bool IsFulfilled() {
		numAnimals = 0;
		numInRange = 0;
		List<Animal> animals = Game.GetAnimalFactory().animals;
		// Walks from the end of the list, so with checkOnlyLastAnimal the most recently listed
		// in-type animal decides.
		for (int i = animals.Count - 1; i >= 0; i--) {
			if (IsInRange(animals[i].props.properties)) {
				numInRange++;
			}
			// numAnimals rises only inside IsInRange for in-type animals. The method therefore
			// returns at the first in-type animal found from the end, true only if that animal
			// passed all bounds.
			if (checkOnlyLastAnimal && numAnimals >= 1) {
				return (numInRange == 1);
			}
		}
		return numAnimals != 0 && numInRange == numAnimals;
	}
	
	private bool IsInRange(Properties _properties) {
		// The type bounds rely on the enum's ordering, so a single type is selected by setting
		// both bounds to it.
		if (rangeStart.animalType > _properties.animalType ||
			_properties.animalType > rangeEnd.animalType) {
			return false;
		}
		// Counted before the other bounds are tested, so an in-type animal that fails weight, fur
		// care, activity, attitude or health still counts and makes the all-in-range result false.
		numAnimals++;
		if (rangeStart.weight > _properties.weight ||
			_properties.weight > rangeEnd.weight) {
			return false;
		}
		if (rangeStart.furcare > _properties.furcare ||
			_properties.furcare > rangeEnd.furcare) {
			return false;
		}
		if (rangeStart.activity > _properties.activity ||
			_properties.activity > rangeEnd.activity) {
			return false;
		}
		if (rangeStart.attitude > _properties.attitude ||
			_properties.attitude > rangeEnd.attitude) {
			return false;
		}
		if (rangeStart.health > _properties.health ||
			_properties.health > rangeEnd.health) {
			return false;
		}
		
		return true;
	}
}
