/*
 * Holds a fixed 1024x768 target size in static fields, separate from UIScaleManager's instance
 * settings.
 */
using UnityEngine;

public class UIScaleTest
{
	public static int targetScreenWidth = 1024;
	public static int targetScreenHeight = 768;

	#region Public Helpers

	public static Vector2 GetTargetScreenSize ()
	{
		return new Vector2 (targetScreenWidth, targetScreenHeight);
	}
	#endregion
}
