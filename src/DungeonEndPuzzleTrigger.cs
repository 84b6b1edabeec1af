/*
 * Fires only once, on the first player entering. It raises the end-of-dungeon event, then sets the
 * chess snow particle intensity to zero and turns those particles on, both addressed by the
 * entering player's owner id.
 */
using UnityEngine;

public class DungeonEndPuzzleTrigger : MonoBehaviour {

    private bool triggered;

	private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && triggered == false)
        {
            triggered = true;
            EventManager.TriggerEvent(DungeonEventTypes.END_OF_DUNGEON_REACHED);
			EventManager.TriggerEvent("CHESS_PUZZLE_SET_SNOW_PARTICLE_INTENSITY", 0f,other.gameObject.GetPhotonView().ownerId);
			EventManager.TriggerEvent("CHESS_PUZZLE_TOGGLE_SNOW_PARTICLES", true,other.gameObject.GetPhotonView().ownerId);
        }
    }
}
