/*
 * Shows the save slot menu. The list is hidden off-screen in Awake, and after one frame Start
 * checks which slot files exist. If none exist it starts a new game in the first slot; otherwise
 * it fills each slot button with the saved name and stars. Picking a slot loads its file or starts
 * a new game there. Deleting goes through markedForDeletion and a confirmation popup, and a
 * confirmed delete scans the slots again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SaveGameSlot
{
	public string fileName;
	public UIButton button;
	public UIButton deleteButton;
	public UITextField stars;
    public string name;
    public string locaId;

	[HideInInspector]
	public bool isEmpty = true;
}

public class SaveGameList : MonoBehaviour 
{
	public SaveGameSlot[] slots;
    public SaveGameSlot markedForDeletion; // savegame that should be deleted
    public UIElement confirmDeletePopup;

    public void Awake()
    {
        UIElement uiElement = GetComponent<UIElement>();
        // Shifted off-screen until Start has classified the slots, so the half-built list is never
        // shown.
        uiElement.position.x += 1000;
    }

	public IEnumerator Start () 
	{
        yield return null; // wait 1 frame, so SaveGameManager will be initialized
        
        FindEmptySlots();

        UIElement uiElement = GetComponent<UIElement>();
        // This undoes the 1000-unit shift from Awake, even when FindEmptySlots has already started
        // a new game.
        uiElement.position.x -= 1000;

        confirmDeletePopup.gameObject.SetActiveRecursively(false);
	}

	private void FindEmptySlots()
	{
		int nonEmpty = 0;
		foreach (var slot in slots)
		{
			slot.isEmpty = !SaveGameManager.DoesFileExist(slot.fileName);
			if (!slot.isEmpty) nonEmpty++;
		}

		// no game on device
		if (nonEmpty == 0)
		{
			// The slots array needs at least one entry, because the no-save case always uses the
			// first slot.
			CreateNewGame( slots[0] );
		}
		else
		{
			BuildList();
		}
	}

	private void BuildList()
	{
		// create entries for each savegame
		foreach (var slot in slots)
		{
			// Visibility here follows isEmpty before any load is tried, so a corrupted slot found
			// below keeps its delete button and star display visible.
			slot.deleteButton.gameObject.SetActiveRecursively(! slot.isEmpty);
			slot.stars.transform.parent.gameObject.SetActiveRecursively(! slot.isEmpty);

            // The slot's name label is the first UITextField under its button.
            UITextField nameField = slot.button.gameObject.GetComponentInChildren<UITextField>();
			

            if (slot.isEmpty)
            {
                nameField.SetLocalizedText("SAVESLOT_EMPTY");
				slot.name = string.Empty;
            }
            else
            {
                SaveData saveData = (SaveData)SaveGameManager.LoadSaveGame(slot.fileName, typeof(SaveData));
                // An unreadable save is shown as empty, and selecting it starts a new game there.
                if (saveData == null) {
					Debug.LogError("savegame seems to be corrupted");
					slot.isEmpty = true;
					nameField.SetLocalizedText("SAVESLOT_EMPTY");
					slot.name = string.Empty;
					// The star count shows 0 only for corrupted saves; slots that are truly empty
					// have the star display hidden instead.
					slot.stars.SetText("0");
                } else {
                    nameField.SetText(saveData.name);
	                slot.name = saveData.name;
                    slot.stars.SetText(saveData.stars.ToString());
                }
            }
		}
	}

	private void CreateNewGame(SaveGameSlot _slot)
	{
		print("create new game: "+_slot.fileName);

        Game.CreateNewSaveGame( _slot );
		
		MenuController.ClosePopup();
		Game.StartPlaying();
	}

	public void OnSlotSelected(EventInfo _info)
	{
		print("selected slot: " + _info);

        // The calling button is compared by reference with each slot's button, and the first match
        // wins. A click from a button that matches no slot does nothing.
        UIButton button = _info.caller.gameObject.GetComponent<UIButton>();
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].button == button)
            {
                SelectSlot(slots[i]);
                break;
            }
        }
	}

	private void SelectSlot(SaveGameSlot _slot)
	{
        string fileName = _slot.fileName;

		if (_slot.isEmpty)
		{
			CreateNewGame(_slot);
		}
		else
		{
			print("load savegame: "+fileName);

            // Unlike CreateNewGame, this path does not call StartPlaying; it only loads the file
            // and closes the popup.
            Game.LoadSaveGame(fileName);
			
			MenuController.ClosePopup();
		}
	}
	
	public void OnDeleteSavegame(EventInfo _info)
	{
        UIButton button = _info.caller.gameObject.GetComponent<UIButton>();
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].deleteButton == button)
            {
                markedForDeletion = slots[i];
                break;
            }
        }

		// Opens the confirmation even if no delete button matched, leaving the previously marked
		// slot.
		ConfirmDelete();
	}
	private void ConfirmDelete()
	{
		confirmDeletePopup.gameObject.SetActiveRecursively(true);
		UITextField uiText = confirmDeletePopup.gameObject.GetComponentInChildren<UITextField>();
		uiText.SetLocalizedText("CONFIRM_DELETE");
		
		// The listeners are set by method name each time the popup opens, so the private
		// ClosePopup can still be reached through the No button.
		Utils.SetButtonListener(gameObject, "YesButton", gameObject, "OnReallyDeleteSavegame");
		Utils.SetButtonListener(gameObject, "NoButton", gameObject, "ClosePopup");

        SetPanelActive(false);
	}

    private void SetPanelActive(bool _active)
    {
        // This requires a child named panel; FindChild returns null otherwise, and reading
        // gameObject then throws.
        GameObject panel = transform.FindChild("panel").gameObject;
        UIElement panelElement = panel.GetComponent<UIElement>();
        // Hides the panel by pushing it 2000 units down instead of deactivating it.
        panelElement.offset.y = _active ? 0 : 2000;
    }

	/// <summary>
	/// Cancelling leaves markedForDeletion set, so a later delete click that matches no button
	/// reuses that slot.
	/// </summary>
	private void ClosePopup(EventInfo _info)
	{
		confirmDeletePopup.gameObject.SetActiveRecursively(false);
        SetPanelActive(true);
	}
	
	public void OnReallyDeleteSavegame(EventInfo _info)
	{
		confirmDeletePopup.gameObject.SetActiveRecursively(false);

		Debug.LogWarning("delete savegame: " + markedForDeletion.fileName);
		SaveGameManager.DeleteSaveGame(markedForDeletion.fileName);
        // The mark is cleared before the rescan, so a second Yes click cannot delete the same file
        // again.
        markedForDeletion = null;
        SetPanelActive(true);
        // Re-scans slots; deleting the last save makes FindEmptySlots start a new game
        // immediately.
        FindEmptySlots();
	}
}
