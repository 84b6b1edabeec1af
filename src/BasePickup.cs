/*
 * Base for networked items a player can pick up. OnInteraction sends an RPC to every client. On
 * each client, OnInteractionRPC ignores the call if the item is already held. Otherwise it marks
 * the item held, runs the subclass's OnPickedUp hook and hands the item to the PlayerController
 * found through the sender's PhotonView id. PlacePickup clears the held flag without running the
 * hook, while SetPickedUp always runs it.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public abstract class BasePickup : Photon.MonoBehaviour , IInteractable {
    public string useIndicator;
    public float interactionDistance;
    protected bool pickedUp = false;
    public Vector3 originalPosition;
    public Quaternion originalRotation;
    public Vector3 originalScale;
    protected bool isInteractable = true;

    protected abstract void OnPickedUp();
    public abstract void OnItemDropped();

    public bool isPickedUp()
    {
        return pickedUp;
    }

    public void PlacePickup()
    {
        pickedUp = false;
    }

    public void SetPickedUp(bool pickedUp)
    {
        this.pickedUp = pickedUp;
        OnPickedUp();
    }

    public string GetUseIndicator()
    {
        return useIndicator;
    }

    public float GetInteractDistance()
    {
        return interactionDistance;
    }

    public virtual void OnInteraction(int playerViewId)
    {
        
        photonView.RPC("OnInteractionRPC", PhotonTargets.All, playerViewId);
    }

    [PunRPC]
    protected virtual void OnInteractionRPC(int playerViewId)
    {
        // Every client runs this, so the held flag ends up set on all of them, and a second
        // interaction that arrives later returns here.
        if (pickedUp) return;
        SetPickedUp(true);
        PhotonView.Find(playerViewId).gameObject.GetComponent<PlayerController>().PickupItem(this);
    }

    public bool IsInteractable()
    {
        return isInteractable;
    }
    public abstract void OnPointedAt();
    public abstract void OnPointedAtLeave();
}
