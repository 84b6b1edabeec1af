using UnityEngine;
using System.Collections.Generic;

public class EscapedHallwayTrigger : MonoBehaviour 
{
	public float fadeDelay; // The delay before the player gets send back to the mainmenu
	private int playersInTrigger; // ref to how many players are in the area
	private GameOverModel gameModel; // ref to the game over model
	private List<GameObject> players = new List<GameObject>(); // ref to the players in the area, in order of entry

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
			// Only the first player in schedules StartFading, so it fires once for everyone inside.
			if (playersInTrigger <= 0) 
			{
				Invoke ("StartFading", fadeDelay);
			}
			players.Add (other.gameObject);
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
			players.Remove (other.gameObject);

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
		// Every client runs this for the players it sees inside, so each unlocks its own ending.
		FinalAchievementsUnlocked ();
		// The short delay lets the achievement unlock before the game over event.
		Invoke ("TriggerGameOver", 0.1f);
	}

	[PunRPC]
	private void FinalAchievementsUnlocked()
	{
		// Uses the most recent player to enter who is still inside.
		if (players[players.Count - 1].GetComponent<PhotonView> ().isMine)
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
