/*
 * Locks the given door when a player enters while the slab is still unused, then passes the
 * collider on to the base handler.
 */
using UnityEngine;

public class PuzzleChessSlabView : PuzzleStartingSlabView {

	public DoorView doorToClose;

	public override void OnTriggerEnter(Collider collider) {
		if (!slabUsed && collider.gameObject.tag == "Player") {
			if (doorToClose != null) {
				EventManager.TriggerEvent("INTERACTION_DOOR_LOCK",doorToClose.photonView.viewID, true);
			}
		}

		base.OnTriggerEnter(collider);
	}
}
