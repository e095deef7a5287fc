/*
 * Returns a test integer: 88 in the editor, otherwise 42 from _GetTestInt.
 */
using UnityEngine;

public class TestPluginWrapper : MonoBehaviour {

	public static int _GetTestInt() {
		return 42;
	}
	
	public static int GetTestInt() {
		if (Application.isEditor) {
			return 88;
		}
		return _GetTestInt();
	}

}
