/*
 * Shows a single line of text through a GUIText component that Start adds to the object, refreshed
 * whenever a UIUpdate message arrives. Each update first swaps the font if FontManager's choice
 * changed size, then copies text and color, takes the UIElement's accumulated position, anchors it
 * inside the element box, converts it to screen pixels and writes it as the pixel offset. Text
 * comes from SetText or from LocaManager through a loca id.
 */
using UnityEngine;

[RequireComponent(typeof(UIElement))]
public class UITextLine : MonoBehaviour
{
    public string labelLocaId;
    public string fontName;
    public FontName font;
    public int desiredFontSize;
    public TextPositionX textPosX = TextPositionX.Center;
    public TextPositionY textPosY = TextPositionY.Middle;
    public Color fontColor;
    public Vector2 dimension;

    [HideInInspector()]
    public GUIText guitxt;
    private string text;
    private int lastFontSize = -1;

    #region MonoBehaviour methods
    public void Start()
    {
        guitxt = this.gameObject.AddComponent<GUIText>();

        // Text assigned through SetText before Start runs is kept; the loca id is only loaded when
        // no text is set yet.
        if (text == null || text == string.Empty)
        {
            if (labelLocaId != null && labelLocaId != string.Empty)
            {
                SetLocalizedText(labelLocaId);
            }
        }
    }

    public void UIUpdate()
    {
        UpdateFont();
        UpdateText();
    }
    #endregion

    #region public methods
    public void SetText(string _text)
    {
        text = _text;
    }

    public void SetLocalizedText(string _locaId)
    {
        text = LocaManager.GetString(_locaId);
    }
    public void SetDimension(int _x, int _y)
    {
        this.dimension.x = _x;
        this.dimension.y = _y;
    }


    #endregion


    #region private

    private void UpdateFont()
    {
        // Until Start has added the GUIText there is nothing to update, so the font is left for a
        // later pass.
        if (guitxt == null)
        {
            return;
        }

        FontInstance fontInstance = FontManager.GetBestFont(this.font);
        Font tfont = fontInstance.font;

        // Font and material are swapped only when the chosen font size changes.
        if (lastFontSize != fontInstance.size)
        {
            lastFontSize = fontInstance.size;
            guitxt.font = tfont;
            guitxt.material = tfont.material;
        }
    }

    private void UpdateText()
    {
        // Hidden when both the loca id and the text are empty; a null text does not count as empty
        // here.
        if (labelLocaId == string.Empty && text == string.Empty)
        {
            guitxt.enabled = false;
            return;
        }

        if (guitxt == null)
        {
            return;
        }
        guitxt.enabled = true;

        guitxt.text = text;
        guitxt.material.color = fontColor;

        UIElement element = this.gameObject.GetComponent<UIElement>();
        Vector2 totalPos = element.GetAccumulatedPosition();

        Rect rect = new Rect(totalPos.x, totalPos.y, this.dimension.x, this.dimension.y);
        // The screen rect is measured after the new text is assigned, so its size matches the
        // string being positioned.
        Rect textDim = guitxt.GetScreenRect();

        rect = ApplyPosition(rect, textDim);

        // The result is already in screen pixels, since ApplyScaleInfo ran inside ApplyPosition.
        guitxt.pixelOffset = new Vector2(rect.x, rect.y);
    }

    /// <summary>
    /// For Center with totalPos.x 100, dimension.x 200, scale 1.5, origin 0 and text 90 pixels
    /// wide, x becomes 200, then 300 pixels, then 255, so the text is centred on the box spanning
    /// 150 to 450 pixels.
    /// </summary>
    private Rect ApplyPosition(Rect rect, Rect bounds)
    {
        switch (textPosX)
        {
            case TextPositionX.Left:
                break;
            case TextPositionX.Center:
                // First pass moves the anchor within the element box in reference units, before
                // scaling.
                rect.x += this.dimension.x / 2f; 
                break;
            case TextPositionX.Right:
                rect.x += (this.dimension.x);
                break;
        }
        switch (textPosY)
        {
            case TextPositionY.Top:
                // Positions grow upward, so Top lifts the anchor by the full height to the upper
                // edge of the box.
                rect.y += (this.dimension.y);
                break;
            case TextPositionY.Middle:
                rect.y += this.dimension.y / 2f; 
                break;
            case TextPositionY.Bottom:
                break;
        }


        rect = UIScaleManager.ApplyScaleInfo(rect);

        // Second pass works in screen pixels, shifting by the measured text bounds so the text
        // sits on the anchor.
        switch (textPosX)
        {
            case TextPositionX.Left:
                break;
            case TextPositionX.Center:
                rect.x += -bounds.width / 2f;
                break;
            case TextPositionX.Right:
                rect.x += -bounds.width;
                break;
        }
        switch (textPosY)
        {
            case TextPositionY.Top:
                break;
            case TextPositionY.Middle:
                // GUIText y grows upward, so Middle and Bottom shift up by the text height.
                rect.y += bounds.height / 2f;
                break;
            case TextPositionY.Bottom:
                rect.y += bounds.height;
                break;
        }
        return rect;
    }
    #endregion
}

public enum TextPositionX
{
    Left,
    Center,
    Right
}

public enum TextPositionY
{
    Top,
    Middle,
    Bottom
}
