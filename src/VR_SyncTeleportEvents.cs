/*
 * Rebroadcasts a local teleport as the VR_PLAYER_TELEPORTED event, with the destination position
 * as its argument.
 */
using UnityEngine;
using VRTK;

public class VR_SyncTeleportEvents : Photon.MonoBehaviour {

	public const string VR_PLAYER_TELEPORTED = "VR_PLAYER_TELEPORTED";

	public void OnLocalPlayerTeleported (object obj, DestinationMarkerEventArgs args) {
		EventManager.TriggerEvent (VR_PLAYER_TELEPORTED, args.destinationPosition);
	}
}
