using System;
using UnityEngine;

[System.Serializable]
public class QualityEntry
{
	public int requiredMemory;
	public string name;
}

/// <summary>
/// This class applys low/medium/high quality settings based on the screen resolution or the free memory
/// </summary>
public class Quality : MonoBehaviour {

	public enum DeviceTypeEnum
	{
		Unknown,Android,IPhone,IPad,WebPlayer, EditorMode
	}
	
	QualityEntry currentQuality;

	// quality level forced in the editor (-1 = no override)
	// used for low spec checking - this will lower qualities in the editor
	public int editorQuality = -1;

	public int minFreeMemory = 4;
	public QualityEntry[] qualitySettings = new QualityEntry[0] ;
    public int checkEachNFrames = 100;

    int lastFreeMem = -99;

    public void Awake()
    {
        SetQualityByResolution();
    }

    /// <summary>
    /// Screens wider than 1024 px get level 2, all others level 1. qualitySettings therefore needs
    /// at least three entries.
    /// </summary>
    void SetQualityByResolution()
    {
        if (Screen.width > 1024)
        {
            ApplyQuality(2);
        }
        else
        {
            ApplyQuality(1);
        }
    }

	void AutoQuality()
	{
		int quality = 0;
		int freeMemBytes = GetFreeMemoryWrapper.GetFreeMemoryBytes();
		
		// no edit required if nothing changed
		if (freeMemBytes == lastFreeMem)
		{
			return;
		}
		lastFreeMem = freeMemBytes;
		
		// A reading of zero or below counts as unknown and keeps quality 0.
		if (freeMemBytes > 0)
		{
			// convert to megabytes
			int freeMB = freeMemBytes / 1024 / 1024;
			quality = GetQualityByFreeMB(freeMB);
		}

		// The editor override replaces the memory result, but only inside the editor.
		if (editorQuality != -1 && Application.isEditor)
		{
			quality = editorQuality;
			Debug.LogWarning("overriding editor quality to: " + quality);
		}
		
		ApplyQuality(quality);
	}

    /// <summary>
    /// apply quality and cache quality in currentQuality
    /// </summary>
    /// <param name="_quality"></param>
	void ApplyQuality(int _quality)
	{
        QualitySettings.SetQualityLevel(_quality);
		currentQuality = qualitySettings[_quality];
	}

    /// <summary>
    /// returns the quality that should be applied on this device
    /// </summary>
    /// <param name="_freeMemMB"></param>
    /// <returns></returns>
	int GetQualityByFreeMB(int _freeMemMB)
	{
        // first entry (low quality)
		int lowReq = qualitySettings[0].requiredMemory;

        // NOTE: we calculate the free amount for a potentially better quality setting (as if the current setting was low quality)!
		int memRemaining = _freeMemMB - minFreeMemory;
        
        // readd the higher amount of memory this game now needs compared to the garantied low quality
        if (currentQuality != null)
		    memRemaining += currentQuality.requiredMemory - lowReq;

        // now iterate all quality settings, starting at the second entry
        // (low quality will be chosen when no other setting matches)
        for (int i = 1 /* NOTE */; i < qualitySettings.Length; ++i)
        {
            // is this quality setting good enough compared to the remaining pool of free mem?
            if (memRemaining < qualitySettings[i].requiredMemory - lowReq)
            {
                // use the one before the non-matching one (low nono)
                return Mathf.Max(0, i - 1);
            }
        }

        // best quality available - *should* run fine on most devices!
        return qualitySettings.Length - 1;
	}
	
	/// <summary>
	/// Always reports Android.
	/// </summary>
	public static DeviceTypeEnum GetDeviceType()
	{
    	return DeviceTypeEnum.Android;
	}

	/// <summary>
	/// Matches either orientation, so 1024x768 also matches 768x1024.
	/// </summary>
	static bool IsScreen(int _width, int _height)
	{
		return  (Screen.width == _width && Screen.height == _height) ||
				(Screen.width == _height && Screen.height == _width);
	}
}
