/*
 * Returns the language code of Android's default Locale, or "de" in the editor without calling
 * into Java.
 */
using UnityEngine;

public class SystemLocaleWrapper : MonoBehaviour {

	public static string GetPreferredLocale() {
		if (Application.isEditor) {
			return "de";
		}
		using (AndroidJavaClass Locale = new AndroidJavaClass("java.util.Locale")) {
			using (AndroidJavaObject LocaleObj = Locale.CallStatic<AndroidJavaObject>("getDefault")) {
				return LocaleObj.Call<string>("getLanguage");
			}
		}
	}
	
}
