using UnityEngine;

/// <summary>
/// The values an animal has and an item or a stroke adds onto it; each value lies in 0..maxValue.
/// </summary>
[System.Serializable]
public class Properties
{
	public const int maxValue = 10;
	public const int healthHealed = 8;
	public const int healthChecked = 10;
	public const int countHealthNTimes = 2;

	public AnimalType animalType;
	public int weight;
	public int furcare;
	public int activity;
	public int attitude;
	public int health;

	/// <summary>
	/// Adds the given values onto these; animalType is left to the caller.
	/// </summary>
	public void Apply(Properties _p)
	{
		weight = Mathf.Clamp(weight + _p.weight, 0, maxValue);
		furcare = Mathf.Clamp(furcare + _p.furcare, 0, maxValue);
		activity = Mathf.Clamp(activity + _p.activity, 0, maxValue);
		attitude = Mathf.Clamp(attitude + _p.attitude, 0, maxValue);
		health = Mathf.Clamp(health + _p.health, 0, maxValue);
	}

	public override string ToString()
	{
		return "[Properties type=" + animalType + " weight=" + weight + " furcare=" + furcare + " activity=" + activity
			+ " attitude=" + attitude + " health=" + health + "]";
	}
}
