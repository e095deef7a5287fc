/*
 * Loads the localization text for one locale from Resources and serves strings from it by id.
 * Awake picks the system's preferred locale, or the inspector default when none is reported.
 * SetLocale then maps and checks the locale before loading its file into the shared ILocaManager.
 */
using UnityEngine;
using System;
using BrinozaTools;

/// <summary>
/// Manages loading localization texts for the game.
/// </summary>
public class LocaManager : MonoBehaviour 
{
    [System.Serializable]
    public sealed class LocaMapping
    {
        public string requestedLoca;
        public string usedLoca;
    }
    
	public string locale = "en";
	public string[] supportedLocales;
	public LocaMapping[] mappings;

	static LocaManager instance;
    static ILocaManager locaMgr;
	
	public LocaManager()
	{
		instance = this;
	}

	public static string baseFileName = "xml/loca_";
	/// <summary>
	/// Depends on instance already being set by the constructor, and reruns Awake's locale choice
	/// and loading.
	/// </summary>
	public static void InitForEditor()
	{
		instance.Awake();
	}
	
	public void Awake()
	{
        locaMgr = ILocaManager.Instance();

        string systemLocale = SystemLocaleWrapper.GetPreferredLocale();

        // no locale received via SystemLocaleWrapper? fallback to default locale
		if (systemLocale == null || systemLocale == string.Empty)
		{
			SetLocale(locale);
		}
		else // use locale as received from the system
		{
			SetLocale(systemLocale);
		}
	}

	public static string GetString(string _id)
	{
		if (_id == null || _id == string.Empty)
		{
			Debug.LogError("empty loca id");
			return "ERROR";
		}


		// assume that string must be given without namespace?
		if (_id.IndexOf('.') == -1)
		{
			// Ids without a dot get the Default namespace: RATEMYAPP_TITLE is looked up as
			// Default.RATEMYAPP_TITLE, and a miss returns UNKNOWN_LOCA_Default.RATEMYAPP_TITLE.
			_id = "Default." + _id;
		}

        string str = locaMgr[_id];
		if (str == null)
		{
			return "UNKNOWN_LOCA_" + _id;
		}


		// translate string inline code
		str = str.Replace("%BREAK%", "\n");

		return str;
	}

	public static bool Exists(string _id)
	{
		// assume that string must be given without namespace?
		if (_id.IndexOf('.') == -1)
		{
			_id = "Default." + _id;
		}

        string str = locaMgr[_id];
		return (str != null);
	}
	
	public static string GetLocale()
	{
		return instance.locale;
	}
	
	public static void SetLocale(string _locale)
	{
		instance.locale = ValidateLocale(_locale);
		print("set locale: " + instance.locale + " (requested locale was: " + _locale + ")");
		// The file path is baseFileName plus the checked locale, for example xml/loca_en for en.
		TextAsset text = (TextAsset)Resources.Load(baseFileName + instance.locale);
        locaMgr.LoadFromText(text.bytes); 
	}

	static string ValidateLocale(string _desiredLocale)
	{
		if (instance.mappings != null)
		{
			for (int i = 0; i < instance.mappings.Length; ++i)
			{
        		// Only the first matching mapping applies, and its result is not mapped again.
        		if (instance.mappings[i].requestedLoca == _desiredLocale)
        		{
                    string newLoca = instance.mappings[i].usedLoca;
                    Debug.Log("loca mapping triggered: " + _desiredLocale + " -> " + newLoca);
        			_desiredLocale = newLoca;
        			break;
        		}
			}
		}

		for (int i = 0; i < instance.supportedLocales.Length; ++i)
		{
			if (instance.supportedLocales[i] == _desiredLocale)
			{
				return _desiredLocale;
			}
		}
		// An unsupported locale leaves the current one in effect, so the file for the previous
		// locale is loaded again.
		return instance.locale;
	}
}
