/*
 * Draws one text label through Unity's immediate-mode GUI, scaling the whole GUI matrix by the
 * smaller screen-to-target ratio times the scaling field. Awake picks a font once, and each OnGUI
 * fills the shared style, computes an aligned rectangle in unscaled units and draws the optional
 * boxes and the label.
 */
using System;
using UnityEngine;

public class UITest : MonoBehaviour
{
    public bool wordWrap = true;
    public string text = "ananas";
    public FontName fontName;
    public Color fontColor = new Color(1, 1, 1, 1);
    public TextAnchor textAlign = TextAnchor.MiddleLeft;
    public Rect dimension = new Rect(0,0,200,100);
    public AlignX alignX = AlignX.Left;
    public AlignY alignY = AlignY.Top;
    public float scaling = 1;
    public bool border;
    public bool show4to3ScreenRect;

    private Font font;
    /// <summary>
    /// Static, so every instance shares one style; each OnGUI writes font, wrap, alignment and
    /// color before drawing, so the values in effect are those of the instance currently drawing.
    /// </summary>
    private static GUIStyle guiStyle = new GUIStyle();

    protected void Awake()
    {
        FontInstance fontInstance = FontManager.GetBestFont(fontName);
        this.font = fontInstance.font;
    }

    protected void OnGUI()
    {
		// Set scaling
		float scale = GetMinScale () * this.scaling;
		Vector3 scalingFactor = new Vector3 (scale, scale, 1);
		// Everything drawn after this line is multiplied by scale, so the rectangles below are
		// given in units that this matrix turns into pixels.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scalingFactor);

        guiStyle.font = font;
        guiStyle.wordWrap = wordWrap;
        guiStyle.alignment = textAlign;
        guiStyle.normal.textColor = fontColor;

        Rect rect = GetAlignedDimension();

        if (show4to3ScreenRect)
        {
            Vector2 target = UIScaleTest.GetTargetScreenSize();
            // The box is drawn inside the scaled matrix, so it covers the target area divided by
            // scaling.
            GUI.Box(new Rect(0, 0, target.x / scaling, target.y / scaling), String.Empty);
        }

        if (this.border)
        {
            GUI.Box(rect, string.Empty);
        }
        GUI.Label(rect, this.text, guiStyle);
    }

    private Rect GetAlignedDimension()
    {
        // Only the position is divided by scaling, so after the matrix it moves by the min scale
        // alone, while the width and height still grow with scaling.
        Rect pixelInset = new Rect(dimension.x / this.scaling, dimension.y / this.scaling, dimension.width, dimension.height);

        Vector2 target = UIScaleTest.GetTargetScreenSize();

        // GUI.matrix scales by this factor, so rectangles here are in unscaled units.
        float scale = GetMinScale () * this.scaling;

        // Ratios above 1 mean the screen holds more than the target on that axis, so Center and
        // Right reach the real screen edge.
        float ratioX = (Screen.width / (target.x * scale));
        float ratioY = (Screen.height / (target.y * scale));

        switch (alignX)
        {
            case AlignX.Left:
                break;
            case AlignX.Center:
                pixelInset.x += (target.x / 2) * ratioX;
                pixelInset.x -= dimension.width / 2;
                break;
            case AlignX.Right:
                // With a 1280x720 screen, a 1024x768 target and scaling 1, scale is 0.9375 and
                // ratioX is 1.333, so x grows by 1365.3 minus the width, which the matrix maps to
                // 1280 pixels minus the scaled width.
                pixelInset.x += target.x * ratioX;
                pixelInset.x -= dimension.width;
                break;
        }
        switch (alignY)
        {
            case AlignY.Top:
                break;
            case AlignY.Middle:
                pixelInset.y += (target.y / 2) * ratioY;
                pixelInset.y -= dimension.height / 2;
                break;
            case AlignY.Bottom:
                pixelInset.y += target.y * ratioY;
                pixelInset.y -= dimension.height;
                break;

        }
        return pixelInset;
    }

	private float GetMinScale ()
	{
		Vector2 target = UIScaleTest.GetTargetScreenSize ();

        // Both ratios are float divisions because the target is a Vector2, and the smaller one
        // keeps the whole target on screen, e.g. 1280x720 against 1024x768 gives min(1.25,
        // 0.9375).
        float heightRatio =  Screen.height / target.y;
        float widthRatio = Screen.width / target.x;

        return Mathf.Min (widthRatio, heightRatio);
	}
}

public enum AlignX
{
    Left,
    Center,
    Right
}

public enum AlignY
{
    Top,
    Middle,
    Bottom
}
