/*
 * Met when at least one animal, of any type, has played today; returns false when there are no
 * animals.
 */
using System.Collections.Generic;

public class ConditionHasPlayed : QuestCondition {
	
	public override bool IsFulfilled() {
		List<Animal> animals = Game.GetAnimalFactory().animals;
		for (int i = 0; i < animals.Count; i++) {
			if (animals[i].props.hasPlayedToday) {
				return true;
			}
		}
		return false;
	}
	
}
