using UnityEngine;

public class EscapedHallwayTrigger : MonoBehaviour 
{
	public float fadeDelay; // The delay before the player gets send back to the mainmenu
	private int playersInTrigger; // ref to how many players are in the area
	private GameOverModel gameModel; // ref to the game over model
	private GameObject player; // ref to the player

	/// <summary>
	/// Stores the reference of the model
	/// </summary>
	private void Start()
	{
		gameModel = ModelManager.instance.GetModel ("GameOverState") as GameOverModel;
		// Clears any escape count left in the saved model before this run.
		gameModel.SetAmountOfPlayersEscaped (0);
	}

	/// <summary>
	/// Checks if the player has entered the area
	/// If the first player has been detected start invoking the method for the score screen
	/// </summary>
	/// <param name="other"></param>
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player") 
		{
			// Each player entering schedules its own StartFading, so two entries can fire it twice
			// unless everyone leaves first.
			Invoke ("StartFading", fadeDelay);
			// Holds only the most recent player to enter; any exit clears it even if another
			// player is still inside.
			player = other.gameObject;
			playersInTrigger++;
		}
	}

	/// <summary>
	/// Checks if a player has exited the area.
	/// If the last player has exited cancel the fading and score screen from being shown
	/// </summary>
	/// <param name="other"></param>
	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player") 
		{
			playersInTrigger--;
			player = null;

			if (playersInTrigger <= 0) 
			{
				// Cancels every pending StartFading, only once the count drops to zero or below.
				CancelInvoke ("StartFading");
			}
		}
	}

	/// <summary>
	/// Starts fading out the game by going to the score screen
	/// </summary>
	private void StartFading()
	{
		// The count is read when the delay runs out, e.g. 1 if one player stayed inside.
		gameModel.SetAmountOfPlayersEscaped (playersInTrigger);
		ModelManager.instance.SaveData ();
		GetComponent<PhotonView> ().RPC ("FinalAchievementsUnlocked", PhotonTargets.All);
		// The short delay lets the achievement RPC run before the game over event.
		Invoke ("TriggerGameOver", 0.1f);
	}

	[PunRPC]
	private void FinalAchievementsUnlocked()
	{
		// Uses the stored player, which is null if that player left the area before this runs.
		if (player.GetComponent<PhotonView> ().isMine)
		{
			EventManager.TriggerEvent ("ACHIEVEMENT_UNLOCKED", new object[] { "ENDING_ESCAPED_ALONE" });
		} 
		else 
		{
			EventManager.TriggerEvent ("ACHIEVEMENT_UNLOCKED", new object[] { "ENDING_STAYED_BEHIND" });
		}
	}

	private void TriggerGameOver()
	{
		EventManager.TriggerEvent ("gameGameOver", new object[] {true});
	}
}
