/*
 * When a collider tagged Player or VrPlayer enters and its PhotonView belongs to the local player,
 * raises TOGGLE_MESH_AREAS with this trigger's areas and interval; other players' entries raise
 * nothing.
 */
using UnityEngine;

public class DynamicMeshTrigger : MonoBehaviour {
	[Header("Areas not specified in this list will automatically be disabled if active.")]
	public DynamicMeshArea[] areasToEnable;
	[Header("Interval in seconds in witch the specified meshes of each area will be enabled.")]
	public float meshEnableInterval = 0.001f;

	void OnTriggerEnter(Collider collider)
	{
		if (collider.tag != "Player" && collider.tag != "VrPlayer")
		{
			return;
		}
		if (collider.GetComponent<PhotonView>().ownerId == PhotonNetwork.player.ID)
		{
			EventManager.TriggerEvent(DynamicMeshEventTypes.TOGGLE_MESH_AREAS, areasToEnable, meshEnableInterval);
		}
	}
}
