/*
 * Holds an AnimalType value on a game object for other components.
 */
using UnityEngine;

public class AnimalTypeConnection : MonoBehaviour {
    public AnimalType animalType;
}
