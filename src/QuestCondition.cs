using UnityEngine;

/// <summary>
/// A condition on a quest's object; the quest finishes when all of them are fulfilled.
/// </summary>
public abstract class QuestCondition : MonoBehaviour
{
	public abstract bool IsFulfilled();
}
