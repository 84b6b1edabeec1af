/*
 * While slabUsed is false and a collider tagged Player enters, raises the door-lock event with its
 * door's view ID, then runs the base slab logic.
 */
using UnityEngine;

public class WaterPuzzleStartingSlabView : PuzzleStartingSlabView
{
	public DoorView door;

	public override void OnTriggerEnter(Collider collider)
	{
		if (!slabUsed && collider.gameObject.tag == "Player" && door != null)
		{
			EventManager.TriggerEvent("INTERACTION_DOOR_LOCK", new object [] { door.photonView.viewID, true });
		}

		base.OnTriggerEnter(collider);
	}
}
