using UnityEngine;

/// <summary>
/// A visitor who wants an animal of one type.
/// </summary>
[System.Serializable]
public class Npc
{
	public int id;
	public int age;
	public AnimalType animalType;
}

/// <summary>
/// Holds the visitors and matches the current one (DayCycle.npcId) with the animal in camera
/// focus.
/// </summary>
public class NpcManager : MonoBehaviour
{
	public Npc[] npcs;

	static NpcManager instance;

	public NpcManager()
	{
		instance = this;
	}

	/// <summary>
	/// -1 when there are no visitors.
	/// </summary>
	public static int GetRandomNpcId()
	{
		if (instance.npcs.Length == 0)
			return -1;

		return instance.npcs[Random.Range(0, instance.npcs.Length)].id;
	}

	static Npc GetNpc(int _id)
	{
		foreach (Npc npc in instance.npcs)
		{
			if (npc.id == _id)
				return npc;
		}
		return null;
	}

	/// <summary>
	/// Success needs the wanted type and a near perfect condition; the animal and the visitor
	/// leave. The result is told in a notify popup.
	/// </summary>
	public static void StartMatching()
	{
		Npc npc = GetNpc(Game.GetDayCycle().npcId);
		if (npc == null)
		{
			Debug.LogWarning("no visitor to match");
			return;
		}

		AnimalBox box = CameraControl.GetInstance().currentTarget.GetComponent<AnimalBox>();
		if (box == null || box.IsFree())
		{
			Debug.LogWarning("no animal in focus to match");
			return;
		}

		Animal animal = box.GetAnimal();
		AnimalType type = animal.props.properties.animalType;
		NpcMatchingFailReason reason = NpcMatchingFailReason.None;
		if (type != npc.animalType)
			reason = NpcMatchingFailReason.WrongAnimal;
		else if (animal.props.GetOverallAnimalCondition() < AchievementData.perfectAnimalResult)
			reason = NpcMatchingFailReason.BadAnimalCondition;

		SaveData data = Game.GetSaveData();
		AchievementData achievements = data.achievementData;
		Debug.Log("matching visitor " + npc.id + " with " + type + ": " + reason);

		if (reason == NpcMatchingFailReason.None)
		{
			data.npcMatchedAnimalsCount[(int)type]++;
			achievements.npcMatchingStreak++;
			achievements.bestNpcMatchingStreak = Mathf.Max(achievements.bestNpcMatchingStreak, achievements.npcMatchingStreak);
			if (npc.age <= AchievementData.childAge)
				achievements.numSuccessfulChildMatchings++;

			Game.GetAnimalFactory().RemoveAnimal(animal.props.id);
			Game.GetDayCycle().RemoveNpc();
			SoundPlayer.Instance.Play(SoundPlayer.ESound.NpcMatchingSuccess);
			Game.GetMenuController().Notify(LocaManager.GetString("NPC_MATCH_SUCCESS"));
		}
		else
		{
			data.npcFailedAnimalsCount[(int)type]++;
			achievements.npcMatchingStreak = 0;
			SoundPlayer.Instance.Play(SoundPlayer.ESound.NpcMatchingFail);
			Game.GetMenuController().Notify(LocaManager.GetString("NPC_MATCH_FAIL_" + reason.ToString().ToUpper()));
		}
	}
}
