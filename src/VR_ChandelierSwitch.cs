/*
 * When a VR controller starts using this object, it forwards the interaction to the attached
 * ChandelierSwitch with the local player's PhotonView id.
 */
using UnityEngine;
using VRTK;

[RequireComponent (typeof (ChandelierSwitch))]

public class VR_ChandelierSwitch : VRTK_InteractableObject {

    public override void StartUsing (VRTK.VRTK_InteractUse currentUsingObject = null) {
        base.StartUsing (currentUsingObject);
        GetComponent<ChandelierSwitch> ().OnInteraction (PlayerReferences.instance.playerPhotonView.viewID);
    }
}
