using UnityEngine;

/// <summary>
/// One quest; its conditions and actions are the QuestCondition and QuestAction components on the
/// same object.
/// </summary>
public class Quest : MonoBehaviour
{
	public int id;
	public QuestState state;
	public string locaId;
	/// <summary>
	/// Seconds after this quest finishes before the next one starts.
	/// </summary>
	public float nextQuestDelay;

	/// <summary>
	/// Stops at the first condition that fails, so a one-shot condition behind it is not used up.
	/// </summary>
	public bool AreConditionsFulfilled()
	{
		foreach (QuestCondition condition in GetComponents<QuestCondition>())
		{
			if (!condition.IsFulfilled())
				return false;
		}
		return true;
	}

	public void RunActions(QuestExecutionType _type)
	{
		foreach (QuestAction action in GetComponents<QuestAction>())
		{
			if (action.executionType == _type)
			{
				Debug.Log("quest " + id + " action: " + action.GetType().Name);
				action.Execute();
			}
		}
	}
}
