/*
 * Lets the player inspect an object by toggling. The first interaction moves the camera to a fixed
 * pose and freezes movement, and the next one restores both. These state changes go out as events
 * to player and options listeners, and the object's collider is disabled while inspecting.
 */
using UnityEngine;

public class SimpleInspectUtillity : MonoBehaviour, IInteractable
{
    public Transform cameraLockPosition;

    public string useIndicator;
    public float interactionDistance;

    public Collider objectCollider;

    /// <summary>
    /// Flips on each interaction, so every second interaction ends the inspection.
    /// </summary>
    bool isInspecting = false;

    public float GetInteractDistance()
    {
        return interactionDistance;
    }

    public string GetUseIndicator()
    {
        return useIndicator;
    }

    /// <summary>
    /// Always reports itself as interactable, so this object never blocks the toggle.
    /// </summary>
    public bool IsInteractable()
    {
        return true;
    }

    /// <summary>
    /// The player id is not used; an interaction from any player toggles the same state.
    /// </summary>
    public void OnInteraction(int playerPhotonId)
    {
        if (!isInspecting)
        {
            Inspect();
        }
        else
        {
            StopInspecting();
        }
    }

    public void OnPointedAt()
    {
        
    }

    public void OnPointedAtLeave()
    {
        
    }

    void Inspect()
    {
        // The camera target is the world position and rotation of cameraLockPosition.
        EventManager.TriggerEvent("playerTransitionCameraToPosition", cameraLockPosition.transform.position, cameraLockPosition.transform.rotation);
        EventManager.TriggerEvent("playerTogglePlayerMovement", false);
        EventManager.TriggerEvent("optionsIsPlayerMinigame", true);
        isInspecting = true;

        objectCollider.enabled = false;
    }

    void StopInspecting()
    {
        EventManager.TriggerEvent("playerTransitionCameraBackToPlayer");
        EventManager.TriggerEvent("playerTogglePlayerMovement", true);
        EventManager.TriggerEvent("optionsIsPlayerMinigame", false);

        Invoke("ToggleMenuWithDelay", 0.1f);

        isInspecting = false;

        objectCollider.enabled = true;
    }

    void ToggleMenuWithDelay()
    {
    }


}
