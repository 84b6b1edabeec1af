using UnityEngine;

/// <summary>
/// Starts its puzzle once, on the first player who enters the trigger.
/// </summary>
public abstract class PuzzleStartingSlabView : MonoBehaviour
{
    public PuzzleTypes puzzle;

    protected bool slabUsed;

    public virtual void OnTriggerEnter(Collider collider)
    {
        // This assumes that only the master client will be able to start the puzzle from his point of view
        if (!slabUsed && collider.gameObject.tag == "Player")
        {
            // Set before the event fires so a second collider entering in the same frame cannot
            // start the puzzle again.
            slabUsed = true;
            EventManager.TriggerEvent(PuzzleEventTypes.PLAYER_STEPPED_ON_START_PUZZLE_SLAB, puzzle, collider.gameObject);
        }
    }
}
