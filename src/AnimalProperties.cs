/*
 * Holds one animal's serializable state and its daily care flags; ResetDayValues clears those
 * flags, and GetOverallAnimalCondition folds the properties into one score.
 */
using UnityEngine;

[System.Serializable]
public class AnimalProperties
{
    public int          id;
    public int          prefabId;
    public bool         isSmallAnimal;
    public bool         isNewGuest;
    public bool         gender;
    public int          age;
    public string       nameLocaId;
    public string       storyLocaId;
    public AnimalIllness illness;
    public float        walkSpeed;
    public float        runSpeed;
    public Properties   properties;
    public bool         checkedToday;
    public bool         gotSpecialFoodToday;
    public bool         hasPlayedToday;
    public bool         gotBrushedToday;

    public void ResetDayValues()
    {
        this.checkedToday           = false;
        this.gotSpecialFoodToday    = false;
        this.hasPlayedToday         = false;
        this.gotBrushedToday        = false;

        // A health of healthChecked (10) or more falls back to healthHealed (8) on each reset.
        if(this.properties.health >= Properties.healthChecked)
            this.properties.health  = Properties.healthHealed;
    }

    public float GetOverallAnimalCondition()
    {
        float overall = 0;
        float max = Properties.maxValue;

        // Weight scores best at half of max: weight 5 gives 10, while 0 or 10 gives 0.
        overall += (max - 2f * Mathf.Abs(properties.weight - max / 2f));

        if(!isSmallAnimal)
            overall += properties.furcare;
        overall += properties.activity;
        overall += properties.attitude;

        // NOTE:
        // the health value is interpeted as one step, not ten fully healthy steps
        overall += (float) properties.health * (float)Properties.countHealthNTimes;

        // Health counts twice, so a large animal divides by 6 and a small one by 5; weight 5 with
        // all else at 10 gives 60 / 6 / 10 = 1.
        float additionalParams = isSmallAnimal ? 3f : 4f;
        additionalParams += Properties.countHealthNTimes;
        overall /= additionalParams;

        overall /= max;
        return overall;
    }
}
