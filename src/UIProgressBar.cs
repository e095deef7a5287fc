using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class UIProgressBar : MonoBehaviour {

	public float fill;
    public UIElement icon;

	/// <summary>
	/// Runs after UIElement has set the full-width inset, so the width is scaled by fill each pass;
	/// fill is expected in 0..1.
	/// </summary>
	private void LateUIUpdate ()
	{
		Rect pos = this.guiTexture.pixelInset;
		pos.width *= fill;
		this.guiTexture.pixelInset = pos;

        // if we have an icon attached, move it with the progress bar
        if (icon != null)
        {
            // Converted back to reference units, because offset is added before scaling.
            icon.offset.x = guiTexture.pixelInset.width / UIScaleManager.GetScale();
        }
	}

	public void OnEnable ()
	{
        // fix icon position
        LateUIUpdate();

        // enforce pixelposition update
        UIElement element = gameObject.GetComponent<UIElement>();
        element.ForceUiUpdate();
	}
}
