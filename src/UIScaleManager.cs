/*
 * Fits a fixed target resolution inside the screen with one uniform scale and centres it. The
 * result lives in static members that the layout, text and texture components read when converting
 * between target units and screen pixels.
 */
using UnityEngine;

public class UIScaleManager : MonoBehaviour
{
    private static UIScaleManager instance;

    public int targetScreenWidth = 1024;
    public int targetScreenHeight = 768;

    private static Vector2 lastScreenSize = Vector2.zero;
    private static UIScaleInfo currentScaleInfo = new UIScaleInfo();

    /// <summary>
    /// The static helpers reach the target size through this instance, so GetTargetScreenSize needs
    /// an existing UIScaleManager.
    /// </summary>
    public UIScaleManager()
    {
        instance = this;
    }

    public void Update()
    {
        // lastScreenSize starts at zero, so the first Update computes the scaling; before that,
        // scale is 1 and origin is zero.
        if (lastScreenSize.x == Screen.width && lastScreenSize.y == Screen.height)
        {
            return;
        }
        CalculateScaling();
    }

    private void CalculateScaling()
    {
        float aspectX = (float)Screen.width * 1f / (targetScreenWidth * 1f);
        float aspectY = (float)Screen.height * 1f / (targetScreenHeight * 1f);

        // The smaller ratio keeps the whole target area visible, and origin centres it: 1024x768
        // on 1280x768 gives scale 1 and origin.x 128.
        currentScaleInfo.scale = Mathf.Min(aspectX, aspectY);

        currentScaleInfo.origin.x = (Screen.width - (targetScreenWidth * currentScaleInfo.scale) ) / 2f;
        currentScaleInfo.origin.y = (Screen.height - (targetScreenHeight * currentScaleInfo.scale) ) / 2f;

        lastScreenSize.x = Screen.width;
        lastScreenSize.y = Screen.height;
	}

    public static void ApplyScale(UIElement _obj)
    {
        _obj.BroadcastMessage("OnRescale", SendMessageOptions.DontRequireReceiver);
    }

    #region Public Helpers

    public static float GetScale()
    {
        return currentScaleInfo.scale;
    }

    public static UIScaleInfo GetCurrentScaleInfo()
    {
        return currentScaleInfo;
    }

    public static Vector2 GetTargetScreenSize()
    {
        return new Vector2(instance.targetScreenWidth, instance.targetScreenHeight);
    }

    public static Rect ApplyScaleInfo(Rect _rect)
    {
        return new Rect(
            (_rect.x * currentScaleInfo.scale) + currentScaleInfo.origin.x,
            (_rect.y * currentScaleInfo.scale) + currentScaleInfo.origin.y,
            _rect.width * currentScaleInfo.scale,
            _rect.height * currentScaleInfo.scale);
    }

    public static Rect ReverseApplyScaleInfo(Rect _rect)
    {
        // Inverse of ApplyScaleInfo, turning screen pixels back into target units.
        return new Rect(
            (_rect.x - currentScaleInfo.origin.x) / currentScaleInfo.scale,
            (_rect.y - currentScaleInfo.origin.y) / currentScaleInfo.scale,
            _rect.width / currentScaleInfo.scale,
            _rect.height / currentScaleInfo.scale);
    }
    #endregion
}
