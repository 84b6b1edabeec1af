/*
 * Forwards VR use of this object to the TheaterSolutionLever component, fetched once in Awake,
 * passing the local player's PhotonView id as the interacting player.
 */
using UnityEngine;
using VRTK;

[RequireComponent (typeof (TheaterSolutionLever))]

public class VR_TheaterSolutionLever : VRTK_InteractableObject {

    TheaterSolutionLever solutionLever;

    protected override void Awake () {
        base.Awake ();
        solutionLever = GetComponent<TheaterSolutionLever> ();
    }

    public override void StartUsing (VRTK.VRTK_InteractUse currentUsingObject = null) {
        base.StartUsing (currentUsingObject);
        solutionLever.OnInteraction (PlayerReferences.instance.playerPhotonView.viewID);
    }
}
