/*
 * Turns off a torch's lights and particles once, when a collider tagged underWater whose
 * WaterPlayerHeadTrackView has the underwater flag set enters its trigger.
 */
using UnityEngine;

public class WaterTorchesView : MonoBehaviour
{
	public GameObject[] lightAndParticles;

	private bool isOn = true;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "underWater" && isOn )
		{
			if (other.gameObject.GetComponent<WaterPlayerHeadTrackView>().underWaterCollider) 
			{
				isOn = false;
				foreach (GameObject thing in lightAndParticles)
				{
					thing.SetActive(false);
				}
			}
		}
	}
}
