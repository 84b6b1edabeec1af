/*
 * Hides the light box while a player-tagged collider is inside this trigger and shows it again
 * when one leaves.
 */
using UnityEngine;

public class ChessPuzzleLightBoxView : MonoBehaviour {

	public GameObject lightBox;
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			lightBox.SetActive(false);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "Player") {
			lightBox.SetActive(true);
		}
	}
}
