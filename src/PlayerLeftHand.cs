/*
 * Holds the walkie-talkie carried in the player's left hand and, while one is held, relays open
 * and close events to all clients through RPCs. PlacePickup marks the item as picked up and raises
 * playerWalkieTalkiePickup with this view's ID, ownership flag and owner ID; VoiceController
 * matches the first of these against its own view ID. ClearHand or a matching
 * INTERACTION_ITEM_PLACED event empties the hand.
 */
using UnityEngine;

public class PlayerLeftHand : Photon.PunBehaviour
{
    private WalkieTalkie pickup;

    void Start()
    {
        EventManager.StartListening("INTERACTION_ITEM_PLACED", OnItemPlaced);

        EventManager.StartListening("playerWALKIE_TALKIE_OPEN", OnWalkieTalkieOpen);
        EventManager.StartListening("playerWALKIE_TALKIE_CLOSE", OnWalkieTalkieClose);

    }
    private void OnDestroy()
    {
        EventManager.StopListening("INTERACTION_ITEM_PLACED", OnItemPlaced);
        EventManager.StopListening("playerWALKIE_TALKIE_OPEN", OnWalkieTalkieOpen);
        EventManager.StopListening("playerWALKIE_TALKIE_CLOSE", OnWalkieTalkieClose);
    }

    void OnWalkieTalkieOpen(object[] arg0)
    {
        if (pickup!=null)
        photonView.RPC("OnWalkieOpenRPC",PhotonTargets.All);

    }
    [PunRPC]
    public void OnWalkieOpenRPC()
    {
    }

    void OnWalkieTalkieClose(object[] arg0)
    {
        if (pickup !=null)
        photonView.RPC("OnWalkieCloseRPC", PhotonTargets.All);
    }
    [PunRPC]
    public void OnWalkieCloseRPC()
    {
    }

    private void OnItemPlaced(object[] arg0)
    {
        // Compares by component, so placing any object other than the held one leaves the hand
        // unchanged.
        if (pickup == ((GameObject)arg0[0]).GetComponent<BasePickup>())
        {
            pickup = null;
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
        // Requires a held pickup; called with an empty hand, this line throws a
        // NullReferenceException.
        pickup.SetPickedUp(false);
        pickup.transform.parent = null;
        pickup = null;
    }

    public void PlacePickup(BasePickup p)
    {
        p.SetPickedUp(true);
        EventManager.TriggerEvent("playerWalkieTalkiePickup",photonView.viewID,photonView.isMine,photonView.ownerId);
        // Only a WalkieTalkie can be held here; the cast fails for any other pickup type.
        pickup = (WalkieTalkie)p;
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.PICKUP_ITEM, pickup.transform.position);
    }
}
