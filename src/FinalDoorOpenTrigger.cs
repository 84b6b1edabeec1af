using UnityEngine;

public class FinalDoorOpenTrigger : MonoBehaviour 
{
	public DropGateView finalGateToOpen; // ref to the final gate
	private int playersInTrigger; // ref to the amount of players in the area

	/// <summary>
	/// Makes sure if the final gate is not open and a player steps in the area open the final gate
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player") 
		{
			playersInTrigger++;
		}

		// Runs for every collider entering, not just players, but opens only while the count is
		// positive and the gate is closed.
		if (playersInTrigger > 0 && !finalGateToOpen.isOpen) 
		{
			EventManager.TriggerEvent ("DUNGEON_PUZZLE_DROP_GATE_OPEN", new object[]{ finalGateToOpen.photonView.viewID });
		}
	}

	/// <summary>
	/// Makes sure if the final gate is open and the last player has left the area close that gate
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerExit(Collider collider)
	{
		if (collider.gameObject.tag == "Player") 
		{
			playersInTrigger--;
		}

		// Closes only once the count reaches zero, so a player inside keeps the gate open.
		if (playersInTrigger <= 0 && finalGateToOpen.isOpen) 
		{
			EventManager.TriggerEvent ("DUNGEON_PUZZLE_DROP_GATE_CLOSE", new object[]{ finalGateToOpen.photonView.viewID, true });
		}
	}
}
