/*
 * A water trigger volume that reports what enters it. A collider tagged PlayerFeet raises the
 * player-in-water event with the Photon owner ID from its parent's PhotonView. A VR head raises
 * the head-in-water event with the local player's ID. Both payloads carry this volume's
 * underWaterCollider flag.
 */
using UnityEngine;

public class WaterPlayerHeadTrackView : MonoBehaviour
{
	/// <summary>
	/// This/These colliders need to be on the OuterColliders only!!
	/// </summary>
	public bool underWaterCollider;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "PlayerFeet")
		{
			EventManager.TriggerEvent( WaterEventTypes.PLAYER_IN_WATER, new object [] { other.transform.parent.GetComponent<PhotonView>().ownerId, underWaterCollider } );
		}

		if (other.gameObject.tag == "VRPlayerHead")
        {
            // This payload has the flag first and the ID second, the reverse of the feet event;
            // listeners read state[0] as the flag.
            EventManager.TriggerEvent( WaterEventTypes.PLAYER_HEAD_IN_WATER, new object [] {underWaterCollider, PhotonNetwork.player.ID } );
        }
    }
}
