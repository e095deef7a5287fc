/*
 * Gives an animal type extra day length, 120 seconds by default.
 */
using UnityEngine;

[System.Serializable]
public class BonusTime
{
    public AnimalType animalType;
    public float additionalDayLengthSeconds = 120f;
}
