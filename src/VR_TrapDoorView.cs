/*
 * Forwards the VR use action on a trap door to the TrapDoorView on the same object, with the local
 * player's Photon view ID as the actor.
 */
using UnityEngine;
using VRTK;

[RequireComponent(typeof(TrapDoorView))]
public class VR_TrapDoorView : VRTK_InteractableObject 
{
    TrapDoorView trapDoor;

    protected override void Awake()
    {
        base.Awake();
        trapDoor = GetComponent<TrapDoorView>();
    }

    public override void StartUsing(VRTK_InteractUse currentUsingObject = null)
    {
        base.StartUsing(currentUsingObject);

        trapDoor.OnInteraction(PlayerReferences.instance.playerPhotonView.viewID);
    }
}
