/// <summary>
/// Stores npcId as the saved special NPC id, then calls RemoveNpc on the day cycle.
/// </summary>
public class ActionSetSpecialNpc : QuestAction {
	
	public int npcId;
	
	public override void Execute() {
		Game.GetSaveData().specialNpcId = npcId;
		Game.GetDayCycle().RemoveNpc();
	}
	
}
