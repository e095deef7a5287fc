/*
 * Draws text with the immediate-mode GUI, as a label or an editable field, inside a rectangle
 * placed by the element's UIElement. The font comes from FontManager. It is drawn through a
 * scaling GUI matrix, so it appears at desiredFontSize scaled to the screen.
 */
using UnityEngine;

[RequireComponent(typeof(UIElement))]
public class UITextField : MonoBehaviour 
{
	public string fontName;
	public FontName font;
    public int desiredFontSize;
	public bool wordWrap = true;
	public Color fontColor;
	public string startupLocaId;
    public string text;
	public TextAnchor align;
	public bool editable;
    public Vector2 dimension;

    private int count;
    private UIElement uiElement;

	private GUIStyle guiStyle = new GUIStyle();
    private float scaleFactor;
	
	[HideInInspector()]
	public bool render = true;

    public bool textHasChanged = true;
    private bool textEmpty;

    public void Start()
	{
		uiElement = GetComponent<UIElement>();
		if (startupLocaId != null && startupLocaId != string.Empty)
		{
			SetLocalizedText(startupLocaId);
		}

        UpdateGUIStyle();

        // A non-empty fontName is only reported together with the font FontManager picked; the
        // font setting decides what is drawn.
        if (fontName != string.Empty)
        {
            FontInstance fontInstance = FontManager.GetBestFont(this.font);
            string fontString = fontInstance.font.name.Split('_')[0];
            Debug.LogError("font not setup yet:" + this.ToString() + "  deprecated fontName:" + fontName + "  selected:" + fontString);
        }
	}
	
	public void SetLocalizedText(string _locaId)
	{
		text = LocaManager.GetString(_locaId);
        textHasChanged = true;
	}

    public void SetText(string _text)
    {
        text = _text;
        textHasChanged = true;
    }
	
	public void SetDimension(int _x, int _y)
	{
		dimension.x = _x;
		dimension.y = _y;
	}


	public void OnGUI ()
	{
		if (!enabled || !render)
		{
			return;
		}

        if (count < 2)
        {
            // do not render the normal default font. 
            count++;
            return;
        }

        if (editable)
        {
            uiElement.enabled = true;
            textEmpty = false;
        }
        else
        {
            if (textHasChanged)
            {
                textEmpty = text.Length == 0;
                uiElement.enabled = !textEmpty;
            }

            // its better to disable GUI rendering for this uiElement. 
            // however unity does not support dynamically enabling former
            // disabled GUI elements. 
            // therefore we maintain "our own enabled-flag"
            // that only applies to rendering, the update-method stil gets called.
            if (textEmpty)
            {
                return;
            }
        }
        

		// Lower GUI.depth draws on top, so a higher zIndex puts this text above lower ones.
		GUI.depth = 10000 - uiElement.zIndex;

		guiStyle.wordWrap = wordWrap;
		guiStyle.alignment = align;

		Vector2 pos = uiElement.GetAccumulatedPosition();
		Vector2 target = UIScaleManager.GetTargetScreenSize();
		// UIElement y grows upward while GUI rects grow downward, so this flips it and moves to
		// the rect's top edge: target 768, y 100, height 50 gives 618.
		pos.y = target.y - pos.y - dimension.y;

        Rect pixelInset = new Rect(pos.x, pos.y, dimension.x, dimension.y);
        pixelInset = UIScaleManager.ApplyScaleInfo(pixelInset);
        // The rect is divided by scaleFactor because the GUI.matrix set below multiplies it back
        // to its screen-pixel size.
        pixelInset.x /= scaleFactor;
        pixelInset.y /= scaleFactor;
        pixelInset.width /= scaleFactor;
        pixelInset.height /= scaleFactor;

        UpdateGUIStyle();

        Vector3 scalingFactor = new Vector3(scaleFactor, scaleFactor, 1);
        Matrix4x4 matrix = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scalingFactor);
        if (editable)
        {
            text = GUI.TextField(pixelInset, text, guiStyle);
        }
        else
        {
            GUI.Label(pixelInset, text, guiStyle);
        }
        // Restoring the matrix keeps this scaling out of GUI code drawn afterwards.
        GUI.matrix = matrix;
	}

    private void UpdateGUIStyle()
    {
        FontInstance fontInstance = FontManager.GetBestFont(this.font);

        guiStyle.font = fontInstance.font;
        guiStyle.normal.textColor = fontColor;

        // Makes the font draw at desiredFontSize on the scaled layout: size 24 from a 48 font at
        // scale 1.25 gives 0.625, so the font appears 30 pixels tall.
        scaleFactor = this.desiredFontSize / (float)fontInstance.size * UIScaleManager.GetScale();
    }
}
