/*
 * When a VR controller starts using this object, it passes the local player's PhotonView id to the
 * attached SymbolInteractableView.
 */
using UnityEngine;
using VRTK;

[RequireComponent (typeof (SymbolInteractableView))]
public class VR_SymbolInteractableView : VRTK_InteractableObject {

    public override void StartUsing (VRTK.VRTK_InteractUse currentUsingObject = null) {
        base.StartUsing (currentUsingObject);
        GetComponent<SymbolInteractableView> ().OnInteraction (PlayerReferences.instance.playerPhotonView.viewID);
    }
}
