using UnityEngine;

/// <summary>
/// Start slab for the spike puzzle that also locks a door behind the player.
/// </summary>
public class PuzzleSpikesSlabView : PuzzleStartingSlabView
{
    public DoorView doorToClose;

    public override void OnTriggerEnter(Collider collider)
    {
        // This assumes that only the master client will be able to start the puzzle from his point of view
        if (!slabUsed && collider.gameObject.tag == "Player" && doorToClose != null)
        {
            // Runs before the base call because the base sets slabUsed.
            EventManager.TriggerEvent("INTERACTION_DOOR_LOCK", doorToClose.photonView.viewID, true);
        }

        base.OnTriggerEnter(collider);
    }

}
