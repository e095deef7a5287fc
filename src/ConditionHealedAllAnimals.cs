using System.Collections.Generic;

/// <summary>
/// True when every animal of the listed types is healed, not ill, or at checked health or above.
/// </summary>
public class ConditionHealedAllAnimals : QuestCondition {
	public AnimalType[] types;
	public int numHealed;
	public int numAnimals;
	
	public override bool IsFulfilled() {
		numAnimals = 0;
		numHealed = 0;
		List<Animal> animals = Game.GetAnimalFactory().animals;
		foreach (Animal animal in animals) {
			AnimalProperties props = animal.props;
			for (int i = 0; i < types.Length; i++) {
				if (props.properties.animalType == types[i]) {
					numAnimals++;
					if (props.illness == AnimalIllness.Healed ||
						props.illness == AnimalIllness.None ||
						props.properties.health >= Properties.healthChecked) {
						numHealed++;
					}
				}
			}
		}
		return numAnimals != 0 && numHealed == numAnimals;
	}
}
