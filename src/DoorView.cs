/*
 * Networked door that players open, close and lock through EventManager events and Photon RPCs.
 * OnInteraction takes ownership and raises an open or close event with the door's view ID. Every
 * DoorView hears that event, and only the one whose view ID matches acts: it sends an RPC to all
 * clients that sets isOpen and fires Open or Close animator triggers on one animator or on both
 * double-door halves. Lock and unlock events may also move the door, and for barred doors they run
 * through a bars RPC that updates doorIsLocked on every client.
 */
using UnityEngine;

public class DoorView : Photon.PunBehaviour, IInteractable {
	public float interactDistance = 2f;
	[Tooltip("Is the door locked by default?")]
	public bool doorIsLocked = false;
	[Tooltip("Whether the door has bars when locked.")]
	public bool doorHasBars = false;
	public GameObject bars;
	public bool isDoubleDoor = false;
	public GameObject doubleDoorLeft;
	public GameObject doubleDoorRight;

	/// <summary>
	/// Labels handed out by GetUseIndicator; the open label shows while the door is shut and the
	/// close label while it is open.
	/// </summary>
	string openDoorIndicator = "Open";
	string closeDoorIndicator = "Close";

	string useIndicator;
	bool isOpen;
	Animator animator;
	Animator doubleDoorLeftAnimator;
	Animator doubleDoorRightAnimator;
	Animator barsAnimator;

	void Start () {
		EventManager.StartListening("INTERACTION_DOOR_OPEN", OnDoorOpen);
		EventManager.StartListening("INTERACTION_DOOR_CLOSE", OnDoorClose);
		EventManager.StartListening("INTERACTION_DOOR_LOCK", OnDoorLocked);
		EventManager.StartListening("INTERACTION_DOOR_UNLOCK", OnDoorUnlocked);
		animator = GetComponent<Animator>();

		// Null when no half is assigned; ToggleDoorRPC on a double door needs both animators.
		doubleDoorLeftAnimator = doubleDoorLeft != null ? doubleDoorLeft.GetComponent<Animator>() : null;
		doubleDoorRightAnimator = doubleDoorRight != null ? doubleDoorRight.GetComponent<Animator>() : null;

		if (doorHasBars && bars == null)
		{
			Debug.LogError("Door: " + name + " has boolean 'doorHasBars' on, but is missing a reference to bars.");
		}
		else if (bars != null)
		{
			// Bars are shown only on barred doors, and they start closed when the door begins
			// locked and open otherwise.
			bars.SetActive(doorHasBars);
			if (doorHasBars)
			{
				barsAnimator = bars.GetComponent<Animator>();
				if (doorIsLocked)
				{
					barsAnimator.SetTrigger("Close");
				}
				else
				{
					barsAnimator.SetTrigger("Open");
				}
			}
		}

		useIndicator = openDoorIndicator;
	}

	void OnDestroy()
	{
		EventManager.StopListening("INTERACTION_DOOR_OPEN", OnDoorOpen);
		EventManager.StopListening("INTERACTION_DOOR_CLOSE", OnDoorClose);
		EventManager.StopListening("INTERACTION_DOOR_LOCK", OnDoorLocked);
		EventManager.StopListening("INTERACTION_DOOR_UNLOCK", OnDoorUnlocked);
	}

	void OnDoorClose(object[] arg0)
	{
		// Door events reach every door; the first argument is the view ID of the door meant.
		if (!isMine((int)arg0[0]))
		{
			return;
		}

		ToggleDoor(false);
		OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.DOOR_CLOSING, transform.position);
		useIndicator = openDoorIndicator;
		EventManager.TriggerEvent("INTERACTION_UPDATE_USE_INDICATOR");
	}

	/// <summary>
	/// Take over ownership of the door if the local player is not its current owner.
	/// </summary>
	void RequestTakeOver()
	{
		if (photonView.ownerId != PhotonNetwork.player.ID)
		{
			photonView.TransferOwnership(PhotonNetwork.player.ID);
		}
	}

	void OnDoorOpen(object[] arg0)
	{
		if (!isMine((int)arg0[0]))
		{
			return;
		}

		ToggleDoor(true);
		OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.DOOR_OPENING, transform.position);
		useIndicator = closeDoorIndicator;
		EventManager.TriggerEvent("INTERACTION_UPDATE_USE_INDICATOR");
	}

	void OnDoorLocked(object[] arg0)
	{
		if (!isMine((int)arg0[0]))
		{
			return;
		}

		// Optional second argument: true on lock closes the door, true on unlock opens it, and
		// false does the reverse.
		if (arg0.Length > 1)
		{
			ToggleDoor(!(bool)arg0[1]);
		}

		OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.DOOR_LOCKED, transform.position);

		// Barred doors get doorIsLocked from ToggleBarsRPC on every client; doors without bars
		// change only this client's flag.
		if (doorHasBars)
		{
			ToggleBars(false);
		}
		else
		{
			doorIsLocked = true;
		}
	}

	void OnDoorUnlocked(object[] arg0)
	{
		if (!isMine((int)arg0[0]))
		{
			return;
		}

		if (arg0.Length > 1)
		{
			ToggleDoor((bool)arg0[1]);
		}

		OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.DOOR_UNLOCKED, transform.position);

		if (doorHasBars)
		{
			ToggleBars(true);
		}
		else
		{
			doorIsLocked = false;
		}
	}
		
	bool isMine(int id)
	{
		return id == photonView.viewID;
	}

	[PunRPC]
	void ToggleDoorRPC(int doorId, bool open) {
		if (doorId != photonView.viewID) {
			return;
		}

		// Stored on every client, so the next OnInteraction anywhere picks close for an open door
		// and open for a shut one.
		isOpen = open;

		if (isDoubleDoor) {
			if (open) {
				doubleDoorLeftAnimator.SetTrigger("Open");
				doubleDoorRightAnimator.SetTrigger("Open");
			} else {
				doubleDoorLeftAnimator.SetTrigger("Close");
				doubleDoorRightAnimator.SetTrigger("Close");
			}
		} else {
			if (open) {
				animator.SetTrigger("Open");
			} else {
				animator.SetTrigger("Close");
			}
		}
	}

	void ToggleDoor(bool open) {
		RequestTakeOver();
		// Ownership is moved to the local player before the RPC goes to all clients, including
		// this one.
		photonView.RPC("ToggleDoorRPC", PhotonTargets.All, new object[] { photonView.viewID, open });
	}

	[PunRPC]
	void ToggleBarsRPC(int doorId, bool open) {
		if (doorId != photonView.viewID) {
			return;
		}

		if (open) {
			barsAnimator.SetTrigger("Open");
			OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.DOOR_BARS_DROP, transform.position);
		} else {
			barsAnimator.SetTrigger("Close");
		}

		// Closed bars mean locked.
		doorIsLocked = !open;
	}

	void ToggleBars(bool open) {
		RequestTakeOver();
		photonView.RPC("ToggleBarsRPC", PhotonTargets.All, new object[] { photonView.viewID, open });
	}

	bool isDoorOpen () {
		return isOpen;
	}

	public void OnInteraction(int playerPhotonId) {
		RequestTakeOver();

		// A locked door only plays the locked sound; ownership has already been taken above.
		if (doorIsLocked)
		{
			OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.DOOR_LOCKED, transform.position);
		}
		else if (isDoorOpen()) {
			EventManager.TriggerEvent("INTERACTION_DOOR_CLOSE", photonView.viewID);
		} else {
			EventManager.TriggerEvent("INTERACTION_DOOR_OPEN", photonView.viewID);
		}
	}

	public string GetUseIndicator () {
		return useIndicator;
	}

	public float GetInteractDistance () {
		return interactDistance;
	}

	public void OnPointedAt() {
		
	}

	public void OnPointedAtLeave() {
		
	}

	public bool IsInteractable() {
		return true;
	}
}
