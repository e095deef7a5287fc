/*
 * Quest condition met when every animal of animalType got its special food today. numLeckerli and
 * numAnimals are recounted from scratch on each call.
 */
using System.Collections.Generic;

public class ConditionGotLeckerli : QuestCondition {
	
	public AnimalType animalType;
	public int numLeckerli;
	public int numAnimals;
	
	public override bool IsFulfilled() {
		numAnimals = 0;
		numLeckerli = 0;
		List<Animal> animals = Game.GetAnimalFactory().animals;
		foreach (Animal animal in animals) {
			AnimalProperties props = animal.props;
			if (props.properties.animalType == animalType) {
				numAnimals++;
				if (props.gotSpecialFoodToday) {
					numLeckerli++;
				}
			}
		}
		// Returns false when there are no animals of the type.
		return numAnimals != 0 && numLeckerli == numAnimals;
	}
}
