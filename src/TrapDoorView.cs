/*
 * Trap door that opens and closes on lock events and moves the interacting player. Lock and unlock
 * events carrying this door's view ID set isLocked, fire the matching animator trigger and play a
 * sound. While unlocked, an interaction plays the closing sound and raises playerTeleportPlayer
 * with the player's ID and teleportToPosition.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class TrapDoorView : Photon.PunBehaviour, IInteractable {
	public float interactionDistance;
	public string useIndicator;
	public string trapDoorLockedFeedback;

	public bool isLocked;
	public Transform teleportToPosition;
	public Transform teleportToPositionVR;
	public Animator animator;

	void Start() {
		EventManager.StartListening("INTERACTION_TRAP_DOOR_UNLOCK", OnTrapDoorUnlocked);
		EventManager.StartListening("INTERACTION_TRAP_DOOR_LOCK", OnTrapDoorLocked);
	}

	void OnDestroy()
	{
		EventManager.StopListening("INTERACTION_TRAP_DOOR_UNLOCK", OnTrapDoorUnlocked);
		EventManager.StopListening("INTERACTION_TRAP_DOOR_LOCK", OnTrapDoorLocked);
	}
		
	void OnTrapDoorLocked(object[] arg0) {
		// Every trap door hears these events; only the one whose view ID matches the first
		// argument reacts.
		if ((int)arg0[0] == photonView.viewID) {
			isLocked = true;
			animator.SetTrigger("Close");
			OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.THEATER_TRAP_DOOR_CLOSE, transform.position);
		}
	}

	void OnTrapDoorUnlocked(object[] arg0) {
		if ((int)arg0[0] == photonView.viewID) {
			isLocked = false;
			animator.SetTrigger("Open");
			OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.THEATER_TRAP_DOOR_OPEN, transform.position);
		}
	}
		
	public float GetInteractDistance() {
		return interactionDistance;
	}

	public string GetUseIndicator() {
		return useIndicator;
	}

	public bool IsInteractable() {
		return true;
	}

	public void OnInteraction(int playerPhotonId) {
		// A locked trap door ignores the interaction, with no sound or event.
		if (isLocked) {
			return;
		}
		OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.THEATER_TRAP_DOOR_CLOSE, transform.position);
		EventManager.TriggerEvent("playerTeleportPlayer", playerPhotonId, teleportToPosition);
	}

	public void OnPointedAt() {
		
	}

	public void OnPointedAtLeave() {
		
	}
}
