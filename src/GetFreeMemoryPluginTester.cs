using UnityEngine;

/// <summary>
/// This script shows the GetFreeMemoryPlugin in action
/// </summary>
public class GetFreeMemoryPluginTester : MonoBehaviour {
    /// <summary>
    /// The object switches itself off at start, so Update runs only if something reactivates it.
    /// </summary>
    public void Start()
    {
        // prevent the script from running in preview
        this.gameObject.active = false;
    }

    // Update is called once per frame
    public void Update()
    {
        int freeMemBytes = GetFreeMemoryWrapper.GetFreeMemoryBytes();
        int totalMemBytes = GetFreeMemoryWrapper.GetTotalMemoryBytes();
        // -1 means the plugin could not read the value.
        if (freeMemBytes == -1)
        {
            guiText.text = "free memory: unknown";
        }
        else
        {
            // Both figures are truncated to whole MB.
            guiText.text = "free memory: " + freeMemBytes / 1024 / 1024 + "MB from " + totalMemBytes / 1024 / 1024 + "MB";
        }
    }
}
