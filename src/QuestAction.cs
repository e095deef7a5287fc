using UnityEngine;

/// <summary>
/// An action on a quest's object, run when the quest starts, finishes or at every day end.
/// </summary>
public abstract class QuestAction : MonoBehaviour
{
	public QuestExecutionType executionType;

	public abstract void Execute();
}
