using UnityEngine;

/// <summary>
/// The quest popup's text field.
/// </summary>
public class QuestDialog : MonoBehaviour
{
	public UITextField message;
}
