/// <summary>
/// Met once after the static dayEnded flag is set; reading it clears the flag, so one day end
/// fulfils a single check.
/// </summary>
public class ConditionClickDayEnd : QuestCondition {
	
	public static bool dayEnded = false;
	
	public override bool IsFulfilled() {
		bool result = dayEnded;
		dayEnded = false;
		return result;
	}
}
