/*
 * Finds the scene's PlayerReferences the first time instance is read and caches it. It then picks
 * the first PlayerController whose PhotonView reports isMine as the local player, and stores that
 * player's PhotonView and child PlayerLeftHand for other scripts.
 */
using UnityEngine;

public class PlayerReferences : MonoBehaviour {
	public PhotonView playerPhotonView;
    public PlayerLeftHand leftHand;

	static PlayerReferences playerReferences;

    public static PlayerReferences instance {
		get {
			// The check uses Unity's object truthiness, so a destroyed PlayerReferences also leads
			// to a fresh search and a new Init.
			if (!playerReferences) {
				playerReferences = FindObjectOfType (typeof (PlayerReferences)) as PlayerReferences;
				if (!playerReferences) {
					Debug.LogError ("There needs to be one active PlayerReferences script on a GameObject in your scene.");
				} else {
					playerReferences.Init ();
				}
			}
			return playerReferences;
		}
	}

	void Init () {
		PlayerController[] allPlayers = FindObjectsOfType<PlayerController> ();
		GameObject playerObject = null;

		foreach (PlayerController player in allPlayers) {
			if (player.gameObject.GetComponent<PhotonView> ().isMine) {
				playerObject = player.gameObject;
				break;
			}
		}
        leftHand = playerObject.GetComponentInChildren<PlayerLeftHand>();
		playerPhotonView = playerObject.GetComponent<PhotonView> ();
	}
}
