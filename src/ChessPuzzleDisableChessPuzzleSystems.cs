/*
 * On the first entry of a player-tagged collider into this trigger, this locks the configured door
 * and raises events that turn off the snow particles and camera frost for that player's owner id;
 * later entries do nothing.
 */
using UnityEngine;

public class ChessPuzzleDisableChessPuzzleSystems : MonoBehaviour {

	public DoorView doorToClose;
	bool triggered;

	void OnTriggerEnter(Collider other) {
		if (!triggered && other.gameObject.tag == "Player") {
			triggered = true;
			EventManager.TriggerEvent ("INTERACTION_DOOR_LOCK", new object[]{ doorToClose.photonView.viewID, true});
			EventManager.TriggerEvent ("CHESS_PUZZLE_TOGGLE_SNOW_PARTICLES", new object[]{ false, other.gameObject.GetComponent<PhotonView>().ownerId});
			EventManager.TriggerEvent ("playerRemoveCameraFrostEffect", new object[] {other.gameObject.GetComponent<PhotonView>().ownerId});
		}
	}
}
