/*
 * Reports the chandelier model's trigger contacts with objects tagged DungeonMap as in-range and
 * out-of-range dungeon events, with no arguments.
 */
using UnityEngine;

public class ChandelierModelView : MonoBehaviour {

    private void OnTriggerEnter(Collider collider)
    {
		if (collider.tag == "DungeonMap") {
			EventManager.TriggerEvent (DungeonEventTypes.CHANDELIER_IN_RANGE_OF_MAP);
		}
    }

    private void OnTriggerExit(Collider collider)
    {
		if (collider.tag == "DungeonMap") {
			EventManager.TriggerEvent (DungeonEventTypes.CHANDELIER_OUT_RANGE_OF_MAP);
		}
    }
}
