/*
 * Drives a chain of quests found among this object's children and ordered by consecutive ids.
 * Update counts down a scheduled delay and then starts the due quest, which shows its dialog and
 * runs its start actions. When no quest is scheduled, Update finishes the active quest once its
 * conditions hold, runs its finish actions and schedules the next id if it exists. activeQuest,
 * questScheduled and nextQuestDelay are the shared state, and Update does nothing until
 * SetQuestActive sets an active quest.
 */
using System;
using UnityEngine;


public enum QuestExecutionType
{
    OnEveryDayEnd,
    OnQuestStart,
    OnQuestFinished
}

[Serializable]
public enum QuestState
{
    None,
    Starting,
    InProgress,
    Finished
}

/// <summary>
/// Runs the quests (the Quest components below this object): the active one, and the schedule
/// and dialog of the next.
/// </summary>
public class QuestHandler : MonoBehaviour
{
    public float nextQuestDelay = -1.0f;
    public bool questScheduled;

    Quest activeQuest;

    public Quest GetActiveQuest()
    {
        return activeQuest;
    }

    Quest GetQuest(int _id)
    {
        // Includes inactive children, so a disabled quest can still be found; the first child with
        // a matching id wins.
        foreach (Quest quest in GetComponentsInChildren<Quest>(true))
        {
            if (quest.id == _id)
                return quest;
        }
        return null;
    }

    /// <summary>
    /// Id 0 is a new game: quest 1 becomes active, not yet started, and is scheduled.
    /// </summary>
    public void SetQuestActive(int _id, QuestState _state)
    {
        if (_id == 0)
        {
            activeQuest = GetQuest(1);
            activeQuest.state = QuestState.None;
            // A delay of 0 makes the next Update start quest 1 on its first frame.
            ScheduleQuest(0);
            return;
        }

        Quest quest = GetQuest(_id);
        if (quest == null)
        {
            Debug.LogError("quest not found: " + _id);
            return;
        }
        activeQuest = quest;
        activeQuest.state = _state;
    }

    public void Update()
    {
        if (activeQuest == null)
            return;

        if (questScheduled)
        {
            nextQuestDelay -= Time.deltaTime;
            if (nextQuestDelay <= 0)
            {
                // A quest that never started is due itself, a finished one hands on to the next.
                StartQuest(activeQuest.state == QuestState.None ? activeQuest : GetQuest(activeQuest.id + 1));
            }
            return;
        }

        if (activeQuest.state == QuestState.InProgress && activeQuest.AreConditionsFulfilled())
            FinishQuest();
    }

    void ScheduleQuest(float _delay)
    {
        questScheduled = true;
        nextQuestDelay = _delay;
    }

    void StartQuest(Quest _quest)
    {
        questScheduled = false;
        activeQuest = _quest;
        activeQuest.state = QuestState.Starting;
        Debug.Log("starting quest: " + activeQuest.id);

        MenuController menu = Game.GetMenuController();
        menu.ShowPopup(PopupType.QuestDialog, PopupBehavior.ReopenIfAlreadyPresent);
        // Relies on ShowPopup having made the quest dialog the current popup.
        QuestDialog dialog = menu.GetPopup().GetComponent<QuestDialog>();
        dialog.message.SetLocalizedText(activeQuest.locaId);

        activeQuest.RunActions(QuestExecutionType.OnQuestStart);
        // Update only checks completion for quests in this state.
        activeQuest.state = QuestState.InProgress;
    }

    void FinishQuest()
    {
        activeQuest.state = QuestState.Finished;
        Debug.Log("quest finished: " + activeQuest.id);
        activeQuest.RunActions(QuestExecutionType.OnQuestFinished);

        // For example, finishing quest 3 with a delay of 5 schedules quest 4 five seconds later.
        // Without a next id, the finished quest stays active and Update ignores it.
        if (GetQuest(activeQuest.id + 1) != null)
            ScheduleQuest(activeQuest.nextQuestDelay);
    }
}
