/*
 * Slot that takes one pickup of a chosen type. Subclasses decide when to call SnapItem,
 * ConfirmSnap or CancelSnap, which play a sound and raise events carrying this slot. The placement
 * itself comes back through SNAP_ITEM_PLACE_CONFIRMED. Only the slot whose PhotonView id matches
 * the event's slot stores the pickup and calls OnItemPlaced. An ITEM_PICKEDUP event for the stored
 * pickup empties the slot, which makes snapping possible again.
 */
using UnityEngine;

public abstract class BaseSnapLocation : MonoBehaviour {

    public PickupTypes requestedSnapType;

    protected BasePickup currentSnappedPickup;

    void Start()
    {
        EventManager.StartListening(InteractionEventTypes.SNAP_ITEM_PLACE_CONFIRMED, OnItemConfirmedAndPlaced);
        EventManager.StartListening(InteractionEventTypes.ITEM_PICKEDUP, OnItemPickedUp);
        RegisterListeners();
    }

    void OnDestroy()
    {
        EventManager.StopListening(InteractionEventTypes.SNAP_ITEM_PLACE_CONFIRMED, OnItemConfirmedAndPlaced);
        EventManager.StopListening(InteractionEventTypes.ITEM_PICKEDUP, OnItemPickedUp);
        RemoveListeners();
    }

    protected abstract void RegisterListeners();

    protected abstract void RemoveListeners();

    //return true if type matches type required
    public bool CheckSnap(BasePickup pickup)
    {
        // Only the HIEROGLYPH_SLAB and FILM_ROL types are checked, so any other requested type
        // rejects every pickup.
        switch (requestedSnapType)
        {
            case PickupTypes.HIEROGLYPH_SLAB:
                if (pickup is HieroglyphSlabPickup)
                {
                    return true;
                }
                break;
            case PickupTypes.FILM_ROL:
                if(pickup is FilmRollPickUp)
                {

                    return true;
                }
                break;
            default:
                break;
        }
        return false;
    }

    void OnItemPickedUp(object[] arg0)
    {
        // Pickups are compared by reference, so only the exact stored pickup frees the slot.
        BasePickup pickup = (BasePickup)arg0[0];
        if (currentSnappedPickup == pickup)
        {
            currentSnappedPickup = null;
        }
    }

    protected void SnapItem()
    {
        // While a pickup is stored, the request is ignored, so a filled slot neither plays the
        // sound nor raises the event.
        if (currentSnappedPickup == null)
        {
            OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.SNAP_SOUND, transform.position);
            EventManager.TriggerEvent(InteractionEventTypes.SNAP_ITEM_TO_POSITION, this);
        }
    }

    protected void CancelSnap()
    {
        EventManager.TriggerEvent(InteractionEventTypes.SNAP_ITEM_CANCELLED);

    }

    protected void ConfirmSnap()
    {
        if (currentSnappedPickup == null)
        {
            OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.SNAP_CONFIRMED_SOUND, transform.position);
            EventManager.TriggerEvent(InteractionEventTypes.SNAP_ITEM_CONFIRMED, this);
        }
    }

    void OnItemConfirmedAndPlaced(object[] arg0)
    {
        // arg0 holds [pickup, slot]. Slots are told apart by PhotonView id, so each slot needs
        // its own PhotonView.
        BaseSnapLocation destSnapLocation = (BaseSnapLocation)arg0[1];
        
        if (GetComponent<PhotonView>().viewID == destSnapLocation.GetComponent<PhotonView>().viewID)
        {
            BasePickup pickedItem = (BasePickup)arg0[0];
            currentSnappedPickup = pickedItem;
            // SetPickedUp(false) clears the held flag and also runs the pickup's OnPickedUp hook,
            // which PlacePickup would not do.
            currentSnappedPickup.SetPickedUp(false);
            pickedItem.GetComponent<Rigidbody>().detectCollisions = true;
            OnItemPlaced();
        }
    }

    protected abstract void OnItemPlaced();
}
