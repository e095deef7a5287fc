/*
 * Quest condition met when every animal of animalType has been brushed today. numBrushed and
 * numAnimals are recounted on each call.
 */
using System.Collections.Generic;

public class ConditionGotBrushed : QuestCondition {
	
	public AnimalType animalType;
	public int numBrushed;
	public int numAnimals;
	
	public override bool IsFulfilled() {
		numAnimals = 0;
		numBrushed = 0;
		List<Animal> animals = Game.GetAnimalFactory().animals;
		foreach (Animal animal in animals) {
			AnimalProperties props = animal.props;
			if (props.properties.animalType == animalType) {
				numAnimals++;
				if (props.gotBrushedToday) {
					numBrushed++;
				}
			}
		}
		// Returns false when no animal of the type exists.
		return numAnimals != 0 && numBrushed == numAnimals;
	}
}
