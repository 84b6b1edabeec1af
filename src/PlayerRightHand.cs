/*
 * Tracks the item held in the right hand and keeps every client's copy in step when it is dropped.
 * A local drop event sends the held item's view ID to all clients, and each client clears its hand
 * only if it holds the item with that ID. A matching INTERACTION_ITEM_PLACED event just forgets
 * the item.
 */
using UnityEngine;

public class PlayerRightHand : MonoBehaviour
{
    private BasePickup pickup;
    OptionsModel optionsModel;
    private Vector3 oldScale;

    void Start()
    {
        EventManager.StartListening("INTERACTION_ITEM_DROPPED", OnItemDropped);
        EventManager.StartListening("INTERACTION_ITEM_PLACED", OnItemPlaced);
    }

    private void OnDestroy()
    {
        EventManager.StopListening("INTERACTION_ITEM_DROPPED", OnItemDropped);
        EventManager.StopListening("INTERACTION_ITEM_PLACED", OnItemPlaced);
    }

    void OnItemDropped(object[] arg0)
    {
        if (pickup != null)
        {
            // The RPC is sent through the PhotonView on this GameObject, so the hand object needs
            // its own view.
            GetComponent<PhotonView>().RPC("OnItemDroppedRPC", PhotonTargets.All, pickup.GetComponent<PhotonView>().viewID);
        }
    }

    private void OnItemPlaced(object[] arg0)
    {
        if (pickup == ((GameObject)arg0[0]).GetComponent<BasePickup>())
        {
            pickup = null;
        }
    }

    [PunRPC]
    void OnItemDroppedRPC(int pickupId)
    {
        if (pickup != null && pickupId == pickup.GetComponent<PhotonView>().viewID)
        {
            ClearHand();
        }
    }

    public bool HasPickup()
    {
        return pickup != null;
    }

    public BasePickup GetPickup()
    {
        return pickup;
    }

    public void ClearHand()
    {
        pickup.SetPickedUp(false);
        pickup.OnItemDropped();
        // Passing true keeps the item's world position and rotation as it leaves the hand.
        pickup.transform.SetParent(null, true);
        pickup = null;
    }

    public void PlacePickup(BasePickup p)
    {
        pickup = p;
        // Passing null empties the hand without raising the picked-up event.
        if (pickup == null)
        {
            return;
        }
        EventManager.TriggerEvent("INTERACTION_ITEM_PICKEDUP", p);
    }
}
