/// <summary>
/// Met when any bit of the saved decoration bitmask is set.
/// </summary>
public class ConditionHasDecoration : QuestCondition {
	
	public override bool IsFulfilled() {
		SaveData dat = Game.GetSaveData();
		return (dat.decoBitmask != 0);
	}
}
