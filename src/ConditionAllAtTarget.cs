/*
 * Quest condition met when every animal of animalType has a follower target of targetType.
 * numAtTarget and numAnimals are reset and recounted on each call, so they stay readable as
 * progress afterwards.
 */
using System.Collections.Generic;

public class ConditionAllAtTarget : QuestCondition {
	
	public AnimalType animalType;
	public AnimalTargetType targetType;
	public int numAtTarget;
	public int numAnimals;
	
	public override bool IsFulfilled() {
		numAnimals = 0;
		numAtTarget = 0;
		List<Animal> animals = Game.GetAnimalFactory().animals;
		foreach (Animal animal in animals) {
			if (animal.props.properties.animalType == animalType) {
				numAnimals++;
				AnimalTarget target = (AnimalTarget)animal.GetFollower().target;
				if (target != null && target.type == targetType) {
					numAtTarget++;
				}
			}
		}
		// With no animals of the type, the result is false rather than true.
		return numAnimals != 0 && numAtTarget == numAnimals;
	}
}
