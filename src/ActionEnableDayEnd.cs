/// <summary>
/// Quest action that sets the saved dayEndAllowed flag to true when executed.
/// </summary>
public class ActionEnableDayEnd : QuestAction {
	
	public override void Execute() {
		Game.GetSaveData().dayEndAllowed = true;
	}
}
