/// <summary>
/// Returns the complete field as set, so a quest step can be finished by hand.
/// </summary>
public class ConditionDebug : QuestCondition {
	
	public bool complete;
	
	public override bool IsFulfilled() {
		return complete;
	}
}
