/*
 * Drives a walkie-talkie held in VR. Grabbing it reports an interaction, with the local player's
 * view id, to the WalkieTalkie component fetched in Start. Starting or stopping use raises the
 * open or close event with three values: the local left hand's view id, and the isMine flag and
 * owner id of the local player's view. It also plays the on or off sound at the radio's position
 * and sets the radio's light intensity to 8 or 0.
 */
using UnityEngine;
using VRTK;


[RequireComponent (typeof (WalkieTalkie))]

public class VR_WalkieTalkie : VRTK_InteractableObject {

	WalkieTalkie walkieTalkie;
	
	public override void StartUsing (VRTK.VRTK_InteractUse usingObject) {
		base.StartUsing (usingObject);
        EventManager.TriggerEvent ("playerWALKIE_TALKIE_OPEN", PlayerReferences.instance.leftHand.photonView.viewID, PlayerReferences.instance.playerPhotonView.isMine, PlayerReferences.instance.playerPhotonView.ownerId);
        OneShotAudioManager.instance.PlaySound (SoundEffectTypes.instance.WALKIE_TALKIE_TURN_ON, gameObject.transform.position);
		walkieTalkie.walkietalkieLight.intensity = 8.0f;
	}

	public override void StopUsing (VRTK.VRTK_InteractUse usingObject) {
		base.StopUsing (usingObject);
        EventManager.TriggerEvent ("playerWALKIE_TALKIE_CLOSE", PlayerReferences.instance.leftHand.photonView.viewID, PlayerReferences.instance.playerPhotonView.isMine, PlayerReferences.instance.playerPhotonView.ownerId);
        OneShotAudioManager.instance.PlaySound (SoundEffectTypes.instance.WALKIE_TALKIE_TURN_OFF, gameObject.transform.position);
		walkieTalkie.walkietalkieLight.intensity = 0.0f;
	}

	// Use this for initialization
	protected void Start () {
		walkieTalkie = GetComponent<WalkieTalkie> ();
	}

	public override void Grabbed (VRTK.VRTK_InteractGrab currentGrabbingObject = null) {
		base.Grabbed (currentGrabbingObject);
		walkieTalkie.OnInteraction(PlayerReferences.instance.playerPhotonView.viewID);
	}
}
