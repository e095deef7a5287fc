/// <summary>
/// Met when every occupied box of animalType has its target of targetType filled to at least
/// minFill. Counts are recomputed per call, and no occupied box of the type gives false.
/// </summary>
public class ConditionTargetFill : QuestCondition {
	
	public AnimalType animalType;
	public AnimalTargetType targetType;
	public int minFill;
	
	public int numFilled;
	public int numAnimals;
	
	public override bool IsFulfilled() {
		numFilled = 0;
		numAnimals = 0;
		foreach (AnimalBox box in Game.GetAnimalFactory().boxes) {
			if (box.type == animalType && !box.IsFree()) {
				AnimalTarget target = box.GetTargetByType(targetType);
				if (target.fill >= minFill) {
					numFilled++;
				}
				numAnimals++;
			}
		}
		return numAnimals != 0 && numFilled == numAnimals;
	}
}
