/*
 * Ends the spike puzzle when the locally owned player walks into it. That client raises the solved
 * event and calls an RPC on every client. The RPC marks the trigger used on every client, and only
 * the master client unlocks the listed doors.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class SpikePuzzleEndTriggerView : MonoBehaviour
{
    public DoorView[] doorsToOpen;

    bool triggered = false;

    private void OnTriggerEnter(Collider other)
    {
        if (!triggered && other.gameObject.tag == "Player" && other.GetComponent<PhotonView>().isMine)
        {
            triggered = true;

            EventManager.TriggerEvent(PuzzleEventTypes.PLAYER_SOLVED_PUZZLE, PuzzleTypes.SPIKES);

            GetComponent<PhotonView>().RPC("SpikePuzzleUnlockDoors", PhotonTargets.All);
        }
    }

    [PunRPC]
    void SpikePuzzleUnlockDoors()
    {
        triggered = true;
        if (!PhotonNetwork.isMasterClient) return;

        foreach (var door in doorsToOpen)
        {
            EventManager.TriggerEvent("INTERACTION_DOOR_UNLOCK", door.photonView.viewID, true);

        }
    }
}
