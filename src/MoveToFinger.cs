using UnityEngine;

/// <summary>
/// Moves this object to the touched point while keeping its depth from the main camera.
/// </summary>
public class MoveToFinger : MonoBehaviour {
	private void OnEnable() {
		FingerGestures.OnFingerDown += OnFingerDown;
	}
	
	private void OnDisable() {
		// Unsubscribing keeps the static event from calling into disabled or destroyed instances.
		FingerGestures.OnFingerDown -= OnFingerDown;
	}
	
	private void OnFingerDown(int fingerIndex, Vector2 fingerPos) {
		transform.position = GetWorldPos(fingerPos);
	}

	private Vector3 GetWorldPos(Vector2 screenPos) {
		Camera _camera = Camera.main;
		
		// convert screen pos to world pos
		// z needs to be the distance of the hit object from the camera
		return _camera.ScreenToWorldPoint(
		new Vector3(screenPos.x, screenPos.y,
		Mathf.Abs(this.transform.position.z - _camera.transform.position.z)));
	}

}
