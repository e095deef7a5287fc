using UnityEngine;

public class TestLoadUrl : MonoBehaviour {
	// Use this for initialization
	public void Start () {
		// Hands the link to the system once when the scene starts.
		Application.OpenURL("http://itunes.apple.com/de/app/unity-remote-3/id394632904?ls=1");
	}
}
