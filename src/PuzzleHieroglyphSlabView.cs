/*
 * A starting slab that locks its door on the first player entry, before the base class marks the
 * slab used and announces the puzzle start.
 */
using UnityEngine;

public class PuzzleHieroglyphSlabView : PuzzleStartingSlabView
{
    public DoorView door;

    public override void OnTriggerEnter(Collider collider)
    {
        if (!slabUsed && collider.gameObject.tag == "Player" && door != null)
        {
            EventManager.TriggerEvent("INTERACTION_DOOR_LOCK", door.photonView.viewID, true);
        }

        base.OnTriggerEnter(collider);
    }
}
