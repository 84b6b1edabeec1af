/*
 * Lever that is always usable; interacting plays the lever sound at its position, raises the
 * chandelier switch-pulled event and fires the animator's pull trigger.
 */
using UnityEngine;

public class ChandelierSwitch : MonoBehaviour, IInteractable {

    public float interactionDistance;
    public string useIndicator;
    public Animator animator;

    public float GetInteractDistance()
    {
        return interactionDistance;
    }

    public string GetUseIndicator()
    {
        return useIndicator;
    }

    public bool IsInteractable()
    {
        return true;
    }

    public void OnInteraction(int playerPhotonId)
    {
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.DUNGEON_LEVER, transform.position);
        // ChandelierView listens for this event and starts lowering the chandelier in response.
        EventManager.TriggerEvent(DungeonEventTypes.CHANDELIER_SWITCH_PULLED);
        animator.SetTrigger("pull");
    }

    public void OnPointedAt()
    {
        
    }

    public void OnPointedAtLeave()
    {
        
    }

}
