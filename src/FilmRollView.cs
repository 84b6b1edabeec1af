/*
 * Records the roll's parent, position, rotation and scale at Start and restores them on a reset
 * request from FilmRollPickUp or on the hieroglyph-slab reset event.
 */
using UnityEngine;

public class FilmRollView : MonoBehaviour {

	Vector3 originalPosition;
	Quaternion originalRotation;
	Transform originalParent;
	Vector3 originalScale;

	void Start() {
		originalPosition = transform.position;
		originalRotation = transform.rotation;
		originalParent = transform.parent;
		originalScale = transform.localScale;

		EventManager.StartListening ("HIEROGLYPH_PUZZLE_RESET_HIEROGLYPH_SLABS", OnReset);
	}

	void OnDestroy() {
		EventManager.StopListening ("HIEROGLYPH_PUZZLE_RESET_HIEROGLYPH_SLABS", OnReset);
	}

	public void ResetFilmRoll() {
		// This gives FilmRollPickUp a public way to run the private reset handler.
		OnReset(null);
	}

	void OnReset(object[] arg0) {
		transform.parent = originalParent;
		transform.position = originalPosition;
		transform.rotation = originalRotation;
		transform.localScale = originalScale;
	}
}
