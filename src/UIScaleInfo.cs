/*
 * Uniform UI scale factor plus the pixel origin of the scaled layout.
 */
using UnityEngine;

public class UIScaleInfo
{
    public float scale = 1;
    public Vector2 origin = Vector2.zero;

    public string toString()
    {
        return "UIScaleInfo: scale=" + scale + " origin:"+ origin;
    }
}
