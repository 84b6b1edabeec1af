/*
 * Snap slot that accepts film-roll pickups. Pointing at an empty slot starts a snap preview,
 * looking away cancels it, interacting confirms it, and OnItemPlaced raises the film-roll-placed
 * event. The slot counts as taken while currentSnappedPickup is set and frees itself when that
 * same pickup is picked up again.
 */
using UnityEngine;

public class FilmRollSlotView : BaseSnapLocation, IInteractable
{
    public string useIndicator = "Place Filmroll";
    public float interactionDistance = 2f;

    protected override void RegisterListeners()
    {
        // The requested snap type is set inside the listener hook, so it is in place whenever the
        // listeners are.
        requestedSnapType = PickupTypes.FILM_ROL;
        EventManager.StartListening("INTERACTION_ITEM_PICKEDUP", OnItemPickedUp);
    }

    protected override void RemoveListeners()
    {
        EventManager.StopListening("INTERACTION_ITEM_PICKEDUP", OnItemPickedUp);
    }

    public bool SlotIsTaken()
    {
        return (currentSnappedPickup != null);
    }

    void OnReset(object[] arg0)
    {
        currentSnappedPickup = null;
    }

    void OnItemPickedUp(object[] item)
    {
        // A payload that is not a BasePickup throws on this cast; a null item is ignored below.
        BasePickup pickUpPickedup = (BasePickup)item[0];

        if (pickUpPickedup != null)
        {
            if (pickUpPickedup == currentSnappedPickup)
            {
                OnReset(null);
            }
        }
    }

    public void OnPointedAt()
    {
        // An occupied slot shows no preview.
        if (currentSnappedPickup == null)
        {
            SnapItem();
        }
    }

    public void OnPointedAtLeave()
    {
        CancelSnap();
    }

    public void OnInteraction(int playerPhotonId)
    {
        ConfirmSnap();
    }

    protected override void OnItemPlaced()
    {
        EventManager.TriggerEvent("CHESS_PUZZLE_FILM_ROLL_PLACED");
    }

    public string GetUseIndicator()
    {
        return useIndicator;
    }

    public float GetInteractDistance()
    {
        return interactionDistance;
    }

    public bool IsInteractable()
    {
        if (currentSnappedPickup == null)
        {
            return true;
        }

        return false;
    }
}
