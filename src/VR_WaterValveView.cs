/*
 * When a VR controller starts using this object, it passes the local player's PhotonView id to the
 * attached WaterValveView.
 */
using UnityEngine;
using VRTK;

[RequireComponent (typeof (WaterValveView))]
public class VR_WaterValveView : VRTK_InteractableObject {

    public override void StartUsing (VRTK.VRTK_InteractUse currentUsingObject = null) {
        base.StartUsing (currentUsingObject);
        GetComponent<WaterValveView> ().OnInteraction (PlayerReferences.instance.playerPhotonView.viewID);
    }
}
