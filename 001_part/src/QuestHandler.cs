using System;


public enum QuestExecutionType
{
    OnEveryDayEnd,
    OnQuestStart,
    OnQuestFinished
}

[Serializable]
public enum QuestState
{
    /// <summary>
    /// Unity serializes enums by integer value, so keep member order stable.
    /// </summary>
    None,
    Starting,
    InProgress,
    Finished
}
