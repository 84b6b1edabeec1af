/*
 * Forwards VR use of this object to the TheaterRecordPlayerView component, fetched once in Awake,
 * passing the local player's PhotonView id as the interacting player.
 */
using UnityEngine;
using VRTK;

[RequireComponent (typeof (TheaterRecordPlayerView))]

public class VR_RecordPlayerView : VRTK_InteractableObject {

    TheaterRecordPlayerView recordPlayer;

    protected override void Awake () {
        base.Awake ();
        recordPlayer = GetComponent<TheaterRecordPlayerView> ();
    }

    public override void StartUsing (VRTK.VRTK_InteractUse currentUsingObject = null) {
        base.StartUsing (currentUsingObject);
        recordPlayer.OnInteraction (PlayerReferences.instance.playerPhotonView.viewID);
    }
}
