using UnityEngine;

/// <summary>
/// Class containing informations about single font
/// </summary>
[System.Serializable]
public sealed class FontInstance
{
	public string name;			// font name (only for designer nice info)
	public FontName fontName;	// font name defined in enum
	public Font font;			// font object (set in inspector)
	public int size;			// proper size of the font (can scale to fit screen)
	public string[] locales;	// locales for which this font should be used
}


/// <summary>
/// This class implements font manager logic
/// Fonts are stored in editor as a special listed FontInstance set
/// while fonts in fact are GUIStyles grouping specific font parameters used in elements positioning in the scene
/// 
/// </summary>
public class FontManager :  MonoBehaviour
{
    /// <summary>
    /// The last FontManager constructed becomes the one GetBestFont reads.
    /// </summary>
    public FontManager()
    {
		instance = this;
    }
	
	// instance holder for GetInstance method
	private static FontManager instance;
	
	// font set (set in editor)
	public FontInstance[] fonts;
	
	// characters that are allowed to be displayed
    public string globalChars;


    /// <summary>
    /// Get best suited font from collection 
    /// </summary>
    /// <param name="_fontName">FontName enum value</param>
    /// <returns></returns>
    public static FontInstance GetBestFont(FontName _fontName)
    {
        // Returns null when no manager or font list exists.
        if (instance == null || instance.fonts == null)
        {
            Debug.LogError("font manager problem. instance seems to be null: " + instance);
            return null;
        }

		FontInstance curFontInstance;
		
		// get current locale
		string curLocale = LocaManager.GetLocale();
		
		// Returns the first entry in array order that matches both the name and the current
		// locale, compared as exact strings. If no entry lists the locale, null is returned.
		for(int i=0; i<instance.fonts.Length; i++)
		{
			curFontInstance = instance.fonts[i];
			
			// check font name
			if(curFontInstance.fontName != _fontName)
				continue;
			
			// we've got a match on font name - try locales
			for(int j=0; j<curFontInstance.locales.Length; j++)
			{
				if(curFontInstance.locales[j] == curLocale)
					return curFontInstance;
			}
		}
		
		// nothing found
        return null;
    }
}

public enum FontName
{
	Default
}
