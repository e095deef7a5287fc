using UnityEngine;

/// <summary>
/// Sets the behavior of enqueuing new popups.
/// </summary>
public enum PopupBehavior
{
    SkipIfAlreadyPresent, // if a popup with the same type is already present, do not enqueue and skip it
    ReopenIfAlreadyPresent, // if a popup with the same type is already present, close current popup and reopen it
    CloseIfAlreadyPresent, // if a popup with the same type is already present, close current popup and do not open it again
}

/// <summary>
/// Defines all available PopupTypes.
/// This is all available Popups in the game.
/// </summary>
public enum PopupType
{
    /// <summary>
    /// None is the value 0, so it is the default for any uninitialized PopupType field.
    /// </summary>
    None,
    LoadAndSave,
    Shop,
    HelpPopup,
    Decoration,
    /// <summary>
    /// Values are implicit integers in declaration order, so removing or inserting an entry shifts
    /// every later type's number.
    /// </summary>
    UNUSED_Agency,
    UNUSED_Encyclopedia,
    UNUSED_Tutorial,
    DayReport,
    UNUSED_Inspect,
    UNUSED_StatusBoard,
    IngameMenu,
    News,
    MainMenu,
    QuestDialog,
    Notify,
    RenvefenWorld,
    EnterSaveGameName,
    DayEnd,
    Confirm,
    Achievements
}
