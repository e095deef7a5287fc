/*
 * Tags a game object as an item drop target, with its zone type and the target types a shelf zone
 * accepts.
 */
using UnityEngine;

public class DropZone : MonoBehaviour {
	
	public DropZoneType dropZoneType;
	public AnimalTargetType[] allowedTypes;
	
}
