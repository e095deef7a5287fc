/*
 * Holds game state between saves and loads. OnPreSave copies the day cycle, animals, the active
 * quest and inventory slots from the live game into public fields, and ApplySaveData copies them
 * back after loading and then fills fields that older files lack. Name, stars, decoBitmask,
 * enabledItems, achievementData and the other fields are not copied by either method. They are
 * read and written only as they stand in this object.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class SaveData : ISaveGame
{
	public string name = "noname";
    public int version = 1;
	public int stars = 0;
	public int decoBitmask = 0;
    public int npcId = -1;
    public float npcTimeout = 0.0f;

    /// <summary>
    /// Sized by AnimalType.COUNT, one counter per animal type.
    /// </summary>
    public int[] npcMatchedAnimalsCount = new int[(int)AnimalType.COUNT];
    public int[] npcFailedAnimalsCount = new int[(int)AnimalType.COUNT];
    public int specialNpcId = -1; 
	public bool npcsEnabled;


    public int day = 1;
    public float time = 0.0f;

    public bool dayEndAllowed;
    public bool inspectionAllowed;

    /// <summary>
    /// XmlSerializer writes this array as one animalData element with an animal child for each
    /// entry.
    /// </summary>
    [XmlArray("animalData")]
    [XmlArrayItem("animal")]
    public AnimalSaveData[] animalData = new AnimalSaveData[0];
	public int maxAnimalId;

	public int questId;
	public QuestState questState;
	public float nextQuestDelay = -1.0f;
	public bool questScheduled;

	public int[] enabledItems = new int[0];

	public AchievementData achievementData;

    public int[] itemSlots = new int[0];

    public AnimalType[] seenPremiumIntroductions = new AnimalType[0];

	public override string ToString()
	{
        string binStr = Utils.IntToBinaryString(decoBitmask);

        return "[SaveData name=" + name + " version=" + version + " stars=" + stars + " decoBitmask=" + decoBitmask
            + "(" + binStr + ")]"; 
	}

	public void OnPreSave()
	{
		DayCycle dayCycle = Game.GetDayCycle();
		npcId = dayCycle.npcId;
		npcTimeout = dayCycle.npcTimeout;
		day = dayCycle.day;
		// The time field holds accumulatedMs as is, with no unit conversion in either direction.
		time = dayCycle.accumulatedMs;

		AnimalFactory animalFactory = Game.GetAnimalFactory();

		int animalCount = animalFactory.animals.Count;
		// Rebuilt from scratch on every save so removed animals do not linger.
		animalData = new AnimalSaveData[animalCount];
		for (int i = 0; i < animalCount; i++)
		{
			animalData[i] = new AnimalSaveData();
			animalData[i].LoadFromAnimal( animalFactory.animals[i] ) ;
		}

		maxAnimalId = animalFactory.maxAnimalId;

		QuestHandler questHandler = Game.GetQuestHandler();
		Quest currentQuest = questHandler.GetActiveQuest();
		// Requires an active quest; a null quest here throws.
		questId = currentQuest.id;
		questState = currentQuest.state;
		nextQuestDelay = questHandler.nextQuestDelay;
		questScheduled = questHandler.questScheduled;

		// The whole itemSlots array is replaced by whatever Inventory returns, so stale slots
		// never remain.
		itemSlots = Inventory.GetItemSlots();
	}

	public void ApplySaveData()
	{
		DayCycle dayCycle = Game.GetDayCycle();
		dayCycle.accumulatedMs = this.time;
		dayCycle.day = this.day;
		dayCycle.npcId = npcId;
		dayCycle.npcTimeout = npcTimeout;


        Debug.Log("creating animals from savedata!");
		AnimalFactory animalFactory = Game.GetAnimalFactory();
		// Restored before animals are created so new ids continue past saved ones.
		animalFactory.maxAnimalId = this.maxAnimalId;

        if (animalData != null)
		    for (int i = 0; i < animalData.Length; i++)
		    {
				AnimalType animalType = animalData[i].properties.animalType;
				// Animals of types not currently allowed are dropped from the live game with an
				// error rather than loaded.
				if ( Game.GetAnimalFactory().IsTypeAllowed( animalType ) )
				{
					animalData[i].CreateAnimalFromSaveData();
				}
				else
				{
					Debug.LogError("cannot add animal that was not purchased: " + animalType);
				}
		    }
		
		QuestHandler questHandler = Game.GetQuestHandler();
		// SetQuestActive runs even when questId is zero or less. The delay and scheduling flags
		// are restored only for positive ids, so otherwise the handler keeps its current values.
		questHandler.SetQuestActive( questId, questState );
		
		if (this.questId > 0)
		{
			questHandler.nextQuestDelay = this.nextQuestDelay;
			questHandler.questScheduled = this.questScheduled;
		}

		// Items from the save are activated before the slot layout is applied.
		ItemEnabler.ActivateItemsFromSavegame();
		Inventory.SetItemSlots(itemSlots);

        // Migrations run after everything else is applied and fill fields absent in older save
        // files with empty defaults.
        if (this.npcMatchedAnimalsCount == null || this.npcMatchedAnimalsCount.Length == 0)
        {
            Debug.Log("savegame migration: npcMatchedAnimalsCount");
            this.npcMatchedAnimalsCount = new int[(int)AnimalType.COUNT];
        }
        // An empty array counts as absent too, so a saved zero-length array is replaced by one
        // zeroed counter per animal type.
        if (this.npcFailedAnimalsCount == null || this.npcFailedAnimalsCount.Length == 0)
        {
			Debug.Log("savegame migration: npcFailedAnimalsCount");
            this.npcFailedAnimalsCount = new int[(int)AnimalType.COUNT];
        }
        if (this.achievementData == null)
        {
			Debug.Log("savegame migration: achievementData");
            this.achievementData = new AchievementData();
        }
        // This check runs after achievementData is guaranteed non-null, so a newly created
        // AchievementData also gets an empty array if it has none.
        if (this.achievementData.completedAchievements == null)
        {
			Debug.Log("savegame migration: completedAchievements");
            this.achievementData.completedAchievements = new int[0];
        }
	}
}
