/*
 * Locks the linked door when a player enters while the slab is still unused, then defers to the
 * base handler.
 */
using UnityEngine;

public class DungeonStartingSlabView : PuzzleStartingSlabView {

	public DoorView door;

	public override void OnTriggerEnter(Collider collider) {
		if (!slabUsed && collider.gameObject.tag == "Player") {
			if (door != null) {
				EventManager.TriggerEvent("INTERACTION_DOOR_LOCK",door.photonView.viewID, true);
			}
		}

		base.OnTriggerEnter(collider);
	}
}
