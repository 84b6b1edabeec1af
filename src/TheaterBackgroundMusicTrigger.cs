/*
 * Raises the theater intro event the first time a player enters; the flag ignores later entries.
 */
using UnityEngine;

public class TheaterBackgroundMusicTrigger : MonoBehaviour
{
    bool triggered;
    public virtual void OnTriggerEnter(Collider collider)
    {
        if (!triggered && collider.gameObject.tag == "Player")
        {
            triggered = true;
            EventManager.TriggerEvent(TheaterEventTypes.THEATER_INTRO);
        }
    }
}
