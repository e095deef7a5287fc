/// <summary>
/// Quest action that sets the saved inspectionAllowed flag to true when executed.
/// </summary>
public class ActionEnableInspection : QuestAction {
	public override void Execute() {
		Game.GetSaveData().inspectionAllowed = true;
	}
}
