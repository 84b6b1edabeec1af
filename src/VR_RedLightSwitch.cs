/*
 * Forwards VR use of this object to the TheaterRedLightSwitch component, fetched once in Awake,
 * passing the local player's PhotonView id as the interacting player.
 */
using UnityEngine;
using VRTK;

[RequireComponent (typeof (TheaterRedLightSwitch))]

public class VR_RedLightSwitch : VRTK_InteractableObject {

    TheaterRedLightSwitch lightSwitch;

    protected override void Awake () {
        base.Awake ();
        lightSwitch = GetComponent<TheaterRedLightSwitch> ();
    }

    public override void StartUsing (VRTK.VRTK_InteractUse currentUsingObject = null) {
        base.StartUsing (currentUsingObject);
        lightSwitch.OnInteraction (PlayerReferences.instance.playerPhotonView.viewID);
    }
}
