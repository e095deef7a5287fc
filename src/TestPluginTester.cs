using UnityEngine;

public class TestPluginTester : MonoBehaviour {
    // Use this for initialization
    public void Start () {
		
		// Shows the plugin's integer once at start. Nothing updates it later.
		int test = TestPluginWrapper.GetTestInt();
		guiText.text = test.ToString();
    }
}
