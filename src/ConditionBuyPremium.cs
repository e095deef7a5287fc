/// <summary>
/// Counts as bought once any premium type is allowed.
/// </summary>
public class ConditionBuyPremium : QuestCondition {
	
	public override bool IsFulfilled() {
		return Game.GetAnimalFactory().allowedPremiumTypes.Length > 0;
	}
}
