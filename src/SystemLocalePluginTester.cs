/*
 * Shows the system's preferred locale in the attached GUIText at startup.
 */
using UnityEngine;

public class SystemLocalePluginTester : MonoBehaviour {
    public void Start()
    {
        guiText.text = "locale: " + SystemLocaleWrapper.GetPreferredLocale();
    }
}
