using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the day: its clock, the day end with its streaks and resets, the visitors and the new
/// guests that fill the free boxes when a day starts.
/// </summary>
public class DayCycle : MonoBehaviour
{
	public int day = 1;
	public float accumulatedMs;
	public int npcId = -1;
	public float npcTimeout;
	public GameObject endDayTrigger;
	public float dayLengthSeconds = 300f;
	public BonusTime[] bonusTimes;
	/// <summary>
	/// How long a visitor stays.
	/// </summary>
	public float npcVisitSeconds = 120f;

	bool counting;
	bool paused;

	public void StartCounting()
	{
		counting = true;
		// A day end clicked in an earlier game must not count in this one.
		ConditionClickDayEnd.dayEnded = false;
		AddNewGuests();
	}

	public void SetPause(bool _pause)
	{
		paused = _pause;
	}

	public void Update()
	{
		if (!counting || paused)
			return;

		accumulatedMs += Time.deltaTime * 1000f;
		UpdateNpc();

		if (accumulatedMs >= GetDayLengthSeconds() * 1000f)
			EndDay();
	}

	/// <summary>
	/// Each animal type present adds its bonus once.
	/// </summary>
	float GetDayLengthSeconds()
	{
		float length = dayLengthSeconds;
		List<Animal> animals = Game.GetAnimalFactory().animals;
		foreach (BonusTime bonus in bonusTimes)
		{
			foreach (Animal animal in animals)
			{
				if (animal.props.properties.animalType == bonus.animalType)
				{
					length += bonus.additionalDayLengthSeconds;
					break;
				}
			}
		}
		return length;
	}

	/// <summary>
	/// Listener of the end-day trigger's button.
	/// </summary>
	public void OnEndDayClicked(EventInfo _info)
	{
		if (!Game.GetSaveData().dayEndAllowed)
		{
			Debug.Log("ending the day is not allowed yet");
			return;
		}

		ConditionClickDayEnd.dayEnded = true;
		EndDay();
	}

	void EndDay()
	{
		Debug.Log("day end: " + day);
		AnimalFactory factory = Game.GetAnimalFactory();
		foreach (Animal animal in factory.animals)
		{
			animal.props.ResetDayValues();
		}

		AchievementData data = Game.GetSaveData().achievementData;
		data.perfectlyCaredDays = AreBoxesFilled(AnimalTargetType.Food, AnimalTargetType.Drink) ? data.perfectlyCaredDays + 1 : 0;
		data.perfectlyCleanedDays = AreBoxesFilled(AnimalTargetType.Clean) ? data.perfectlyCleanedDays + 1 : 0;

		Quest quest = Game.GetQuestHandler().GetActiveQuest();
		if (quest != null && quest.state == QuestState.InProgress)
		{
			quest.RunActions(QuestExecutionType.OnEveryDayEnd);
		}

		foreach (AnimalBox box in factory.boxes)
		{
			box.Reset();
		}

		day++;
		accumulatedMs = 0;
		AddNewGuests();
		Game.Save();
	}

	/// <summary>
	/// True when every occupied box has all the given targets filled.
	/// </summary>
	bool AreBoxesFilled(params AnimalTargetType[] _types)
	{
		foreach (AnimalBox box in Game.GetAnimalFactory().boxes)
		{
			if (box.IsFree())
				continue;

			foreach (AnimalTargetType type in _types)
			{
				if (box.GetTargetByType(type).fill <= 0)
					return false;
			}
		}
		return true;
	}

	void AddNewGuests()
	{
		AnimalFactory factory = Game.GetAnimalFactory();
		foreach (AnimalBox box in factory.boxes)
		{
			if (box.IsFree() && factory.IsTypeAllowed(box.type))
				factory.CreateRandomAnimalByType(box.type, true);
		}
	}

	/// <summary>
	/// A visitor arrives while visitors are enabled and none is there, special ones first, and
	/// leaves when its time is up.
	/// </summary>
	void UpdateNpc()
	{
		if (npcId != -1)
		{
			npcTimeout -= Time.deltaTime;
			if (npcTimeout <= 0)
				RemoveNpc();
			return;
		}

		SaveData data = Game.GetSaveData();
		if (!data.npcsEnabled)
			return;

		if (data.specialNpcId != -1)
		{
			npcId = data.specialNpcId;
			data.specialNpcId = -1;
		}
		else
		{
			npcId = NpcManager.GetRandomNpcId();
		}
		npcTimeout = npcVisitSeconds;
		Debug.Log("visitor arrives: " + npcId);
		SoundPlayer.Instance.Play(SoundPlayer.ESound.NewClient);
	}

	public void RemoveNpc()
	{
		if (npcId != -1)
			Debug.Log("visitor leaves: " + npcId);

		npcId = -1;
		npcTimeout = 0;
	}
}
