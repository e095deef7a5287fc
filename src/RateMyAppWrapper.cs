/*
 * Static hooks for an iOS review prompt and its URL and texts. In the editor each one only prints
 * a message; outside the editor each one does nothing.
 */
using UnityEngine;

public class RateMyAppWrapper : MonoBehaviour {

	public static void AskForReview() {
		if (Application.isEditor) {
			print("review dialog should be shown now (this is supported only on ios device)");
		}
		else {
		}
	}

	public static void SetITunesURL(string url) {
		if (Application.isEditor) {
			print("cannot send itunes url to obj-c in editor)");
		}
		else {
		}
	}

	public static void SetLocalizedStrings(string windowTitle, string windowMessage,
	                                       string windowButtonRemind, string windowButtonRateNow,
	                                       string windowButtonIgnore) {
		if (Application.isEditor) {
			print("cannot send loca strings to obj-c in editor)");
			
		} else {
			
		}
	}

}
