/*
 * Static memory-size queries; both return -1 whether running in the editor or not.
 */
using UnityEngine;

public class GetFreeMemoryWrapper : MonoBehaviour {
	
	public static int GetFreeMemoryBytes() {
		if (Application.isEditor) {
			return -1;
		}
		return -1;
	}
	
	public static int GetTotalMemoryBytes() {
		if (Application.isEditor) {
			return -1;
		}
		return -1;
	}
	
}
