/*
 * Data for one buyable decoration; DecorationManager assigns its bitFlag at game start.
 */
using UnityEngine;

[RequireComponent(typeof(CameraTarget))]
public class DecorationItem : MonoBehaviour 
{
	public string locaId;
	public int price;

	[HideInInspector]
	public int bitFlag;
}
