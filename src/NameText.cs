/*
 * Hands the sibling UITextField to the parent AnimalBox as its name text and to the box's
 * Highlight.
 */
using UnityEngine;

[RequireComponent(typeof(UITextField))]
public class NameText : MonoBehaviour
{
    void Awake()
    {
        AnimalBox box           = this.transform.parent.GetComponent<AnimalBox>();
        box.nameText            = this.gameObject.GetComponent<UITextField>();

        Highlight highlight     = box.gameObject.GetComponent<Highlight>();
        highlight.uitext        = box.nameText;
    }
}
