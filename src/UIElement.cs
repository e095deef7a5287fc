/*
 * Keeps a tree of layout elements that mirrors the Transform hierarchy. Each frame the root sends
 * EarlyUIUpdate, UIUpdate and LateUIUpdate to its GameObject, then walks down to its direct child
 * elements, so parents are laid out before children. Positions stay in target-resolution units and
 * are summed up the parent chain. They become screen pixels only when written into a GUITexture.
 */
using UnityEngine;

public class UIElement : MonoBehaviour
{
    public Vector2 position;
    public Vector2 offset;
    public int zIndex;
    public UIAlignX alignX;
    public UIAlignY alignY;
    public bool floorPixelInset;

    private UIElement parent;

    #region MonoBehaviour methods
    public void Start()
    {
        Update();
    }

    public void Update()
    {
        // An element at the top of the scene has no transform parent and is a root as well.
        parent = this.transform.parent == null ? null : this.transform.parent.GetComponent<UIElement>();

        // We will not have a parent-UI-element if we are the root of the tree
        if (parent == null)
        {
            // Only a root starts a pass; child elements are reached through InitUiUpdate instead.
            InitUiUpdate();
        }
    }

    public void ForceUiUpdate()
    {
        InitUiUpdate();
    }
    #endregion 

    #region private methods
    private void InitUiUpdate()
    {
        this.gameObject.SendMessage("EarlyUIUpdate", SendMessageOptions.DontRequireReceiver);
        this.gameObject.SendMessage("UIUpdate", SendMessageOptions.DontRequireReceiver);
        // Components on this GameObject get the three messages in this order, so a LateUIUpdate
        // handler such as UIProgressBar's works on the inset UIUpdate has just rebuilt.
        this.gameObject.SendMessage("LateUIUpdate", SendMessageOptions.DontRequireReceiver);

        UIElement[] elements = GetComponentsInChildren<UIElement>();

        for (int i = 0; i < elements.Length; i++)
        {
            // GetComponentsInChildren also returns this element and deeper descendants; keeping
            // only direct children lets each level recurse for its own.
            if (elements[i].transform.parent == this.transform)
            {
                elements[i].InitUiUpdate();
            }
        }
    }

    // Update ourself
    public void UIUpdate()
    {
        UpdateAlignment();
        if (this.guiTexture != null)
        {
            Vector2 totalPos = GetAccumulatedPosition();

            Vector2 size = new Vector2(0, 0);
            if (guiTexture.texture != null)
            {
                size.x = guiTexture.texture.width;
                size.y = guiTexture.texture.height;
            }

            // Size is the texture's native size; ApplyScaleInfo turns both position and size into
            // screen pixels.
            Rect pixelInset = new Rect(totalPos.x, totalPos.y, size.x, size.y);
            pixelInset = UIScaleManager.ApplyScaleInfo(pixelInset);

            this.guiTexture.pixelInset = pixelInset;
        }
    }

    public void UpdateAlignment()
    {
        if (alignX == UIAlignX.None && alignY == UIAlignY.None)
        {
            return;
        }

        float scale = UIScaleManager.GetScale();
        Vector2 target = UIScaleManager.GetTargetScreenSize();

        // Screen size in target units. With target 1024x768 on a 1280x768 screen, scale is 1 and
        // Left gives 512-640 = -128, which ApplyScaleInfo maps to pixel 0; Right, Top and Bottom
        // likewise land on Screen.width, Screen.height and 0.
        float visibleWidth = Screen.width / scale;
        float visibleHeight = Screen.height/ scale;

        switch (alignX)
        {
            case UIAlignX.Left:
                position.x = target.x / 2f - visibleWidth / 2f;
                break;
            case UIAlignX.Right:
                position.x = target.x / 2f + visibleWidth / 2f;
                break;

        }
        switch (alignY)
        {
            case UIAlignY.Top:
                position.y = target.y / 2f + visibleHeight / 2f;
                break;

            case UIAlignY.Bottom:
                position.y = target.y / 2f - visibleHeight / 2f;
                break;
        }

    }

    public void LateUIUpdate()
    {
        Vector3 pos = transform.localPosition;
        pos.z = zIndex;
        transform.localPosition = pos;
    }
    #endregion

    #region public methods
    public Vector2 GetAccumulatedPosition()
    {
        return GetParentPos(this);
    }

    private Vector2 GetParentPos(UIElement e)
    {
        if (e == null)
        {
            return Vector2.zero;
        }

        Transform parent = e.gameObject.transform.parent;

        if (parent != null)
        {
            // A parent Transform without a UIElement gives null, which ends the sum at that
            // ancestor.
            UIElement parentElement = (UIElement)parent.GetComponent(typeof(UIElement));
            Vector2 parentPos = GetParentPos(parentElement);
            return e.position + e.offset + parentPos;
        }
        return e.position + e.offset;
    }
    #endregion
}

public enum UIAlignX
{
    None,
    Left,
    Right
}

public enum UIAlignY
{
    None,
    Top,
    Bottom
}
