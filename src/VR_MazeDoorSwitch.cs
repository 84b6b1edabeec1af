/*
 * When a VR controller starts using this object, it passes the local player's PhotonView id to the
 * attached MazeDoorSwitch.
 */
using UnityEngine;
using VRTK;

[RequireComponent (typeof (MazeDoorSwitch))]

public class VR_MazeDoorSwitch : VRTK_InteractableObject {

    public override void StartUsing (VRTK.VRTK_InteractUse currentUsingObject = null) {
        base.StartUsing (currentUsingObject);
        GetComponent<MazeDoorSwitch> ().OnInteraction (PlayerReferences.instance.playerPhotonView.viewID);
    }
}
