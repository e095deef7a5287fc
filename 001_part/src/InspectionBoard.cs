using UnityEngine;

/// <summary>
/// The board beside a box; it is only switched on while the box holds an animal.
/// </summary>
public class InspectionBoard : MonoBehaviour
{
}
