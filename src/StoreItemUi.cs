/*
 * Holds the references and layout offset that RenvefenStore fills in for one store entry.
 */
using UnityEngine;

[RequireComponent(typeof(UIElement))]
public class StoreItemUi : MonoBehaviour
{
    public GUITexture icon;
    public UIButton buyButton;
    public UITextField descriptionText;
    public Vector2    productPositionOffset = new Vector2(0, -200);
}
