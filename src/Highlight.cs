using UnityEngine;

/// <summary>
/// Holds the name text of the box it sits on (handed over by NameText).
/// </summary>
public class Highlight : MonoBehaviour
{
	public UITextField uitext;
}
