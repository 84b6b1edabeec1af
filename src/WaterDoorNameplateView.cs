/*
 * When the set-door-material event arrives, puts the material of the chosen water puzzle solution
 * on the door nameplate renderer.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaterDoorNameplateView : MonoBehaviour
{
	public MeshRenderer namePlateMaterial;

	void Start()
	{
		EventManager.StartListening( WaterEventTypes.SET_DOOR_MATERIAL, SetUpDoor );
	}

	void OnDestroy()
	{
		EventManager.StopListening( WaterEventTypes.SET_DOOR_MATERIAL, SetUpDoor );
	}

	void SetUpDoor(object [] material)
	{
		// The payload's first element must be a Material.
		namePlateMaterial.material = (Material)material[0];
	}
}
