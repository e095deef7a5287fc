/*
 * Loads a GUITexture image from Resources under logo/, with each * in the configured name replaced
 * by the current locale.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class UILocalizedTexture : MonoBehaviour 
{
	public string resourceNameLocaleAsStar;
	
	public void Start()
	{
		GUITexture gt = gameObject.GetComponent<GUITexture>();
		string lang = LocaManager.GetLocale();
		
		string file = "logo/" + resourceNameLocaleAsStar.Replace("*", lang);
		Debug.Log ("loading localized texture: " + file);
		
		gt.texture = (Texture2D)Resources.Load(file);
	}
}
