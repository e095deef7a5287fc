using UnityEngine;

public class UIBlinking : MonoBehaviour 
{
	/// <summary>
	/// blinking object - gameobject used to toggle active state,
	/// probably UIElement and all child objects
	/// </summary>
	public GameObject blinkingObject;
	
	/// <summary>
	/// default value of blinking time
	/// </summary>
	public float blinkTime = 0.5f;
	
	/// <summary>
	/// `blinking` hold true if this object is enabled - if false this script won't do anything
	/// </summary>
	public bool blinking = false;
	
	/// <summary>
	/// holds current visibility state
	/// </summary>
	public bool isEnabled = true;
	
	/// helper variable holding accumulated seconds/time
	private float accTime = 0;

	/// <summary>
	/// OnEnable - toggle active state
	/// </summary>
	public void OnEnable()
	{
		// Applies visibility at once instead of waiting a frame.
		LateUpdate();
	}

	/// <summary>
	/// Toggle active state
	/// </summary>
	public void LateUpdate()
	{
		if (!blinking)
		{
			SetEnabled(true);	// make visible and exit
			return;
		}
				
		// Blinking halts while Time.timeScale is 0.
		accTime += Time.deltaTime;
		if (accTime > blinkTime)
		{
			// Resetting to zero drops any leftover time past blinkTime.
			accTime = 0;
			SetEnabled(!isEnabled);	// invert visibility property
		}
	}

	private void SetEnabled(bool _enabled)
	{
		isEnabled = _enabled;
		// blinkingObject must not be this object or its parent. Deactivating it would stop this
		// LateUpdate, and it would never be shown again.
		blinkingObject.active = _enabled;
	}
}
