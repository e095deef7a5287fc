/// <summary>
/// Met once the per-NPC matched-animal counts in the save sum to more than zero.
/// </summary>
public class ConditionSentToNpc : QuestCondition {
	
	public override bool IsFulfilled() {
		SaveData dat = Game.GetSaveData();
		return (Utils.GetIntArraySum(dat.npcMatchedAnimalsCount) > 0);
	}
	
}
