using UnityEngine;

public class EyeStartingSlabView : MonoBehaviour 
{
	public PuzzleTypes puzzle; 
	private bool slabUsed;
	private bool walkieTalkiePickup = false;

	/// <summary>
	/// Makes sure the player cant skip the walkietalkie dialogue
	/// </summary>
	private void Start()
	{
		EventManager.StartListening ("playerWalkieTalkiePickup", WalkieTalkiePickedUp);
	}

	private void OnDestroy()
	{
		EventManager.StopListening ("playerWalkieTalkiePickup", WalkieTalkiePickedUp);
	}

	private void WalkieTalkiePickedUp(object[] arg0)
	{
		walkieTalkiePickup = true;
	}

	/// <summary>
	/// Makes sure that the eyes puzzle will start
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerEnter(Collider collider)
	{
		if (walkieTalkiePickup) 
		{
			// Nothing happens until the walkie-talkie event has fired, so stepping on the slab
			// early neither uses it up nor starts the puzzle.
			if (!slabUsed && collider.gameObject.tag == "Player") 
			{
				// Set before raising the event so the slab fires once per scene; it is never
				// cleared.
				slabUsed = true;
				EventManager.TriggerEvent ("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", new object[] { puzzle, collider.gameObject });
				OneShotAudioManager.instance.PlaySound (SoundEffectTypes.instance.STONE_CARVING, transform.position);
			}
		}
	}
}
