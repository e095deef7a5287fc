/// <summary>
/// Quest action that sets the saved npcsEnabled flag to true when executed.
/// </summary>
public class ActionEnableNpcs : QuestAction {
	
	public override void Execute() {
		Game.GetSaveData().npcsEnabled = true;
	}
}
