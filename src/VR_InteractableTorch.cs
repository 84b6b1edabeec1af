/*
 * Forwards VR use of this object to the InteractableTorches component, fetched once in Awake,
 * passing the local player's PhotonView id so the torch knows who interacted.
 */
using UnityEngine;
using VRTK;



[RequireComponent (typeof (InteractableTorches))]

public class VR_InteractableTorch : VRTK_InteractableObject {

    InteractableTorches torch;

    protected override void Awake () {
        base.Awake ();
        torch = GetComponent<InteractableTorches> ();
    }

    public override void StartUsing (VRTK.VRTK_InteractUse currentUsingObject = null) {
        base.StartUsing (currentUsingObject);
        torch.OnInteraction (PlayerReferences.instance.playerPhotonView.viewID);
    }
}
