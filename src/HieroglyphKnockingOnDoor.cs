using UnityEngine;

public class HieroglyphKnockingOnDoor : MonoBehaviour 
{
	public AudioClip puzzleComplete; // ref to the audioclip when the puzzle is complete
	public AudioClip puzzleFailed; // ref to the audioclip when the puzzle failed
	public AudioSource audioSource; //ref to the audiosource
	private OptionsModel audioSettings; // ref to the audio settings
	private float time; // ref to a custom timer
	private bool countdown; // makes sure the countdown truly starts

	void Start () 
	{
		EventManager.StartListening ("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PlayAudioSucces);
		EventManager.StartListening ("gotStartGameOverTimer", StartCustomTimer);
		EventManager.StartListening ("optionsSFXVolumeChanged", UpdateVolume);
		EventManager.StartListening ("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", StopAudio);
		audioSettings = ModelManager.instance.GetModel ("OptionsModel") as OptionsModel;
	}

	private void OnDestroy()
	{
		EventManager.StopListening ("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PlayAudioSucces);
		EventManager.StopListening ("gotStartGameOverTimer", StartCustomTimer);
		EventManager.StopListening ("optionsSFXVolumeChanged", UpdateVolume);
		EventManager.StopListening ("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", StopAudio);
	}

	/// <summary>
	/// Checks if custom timer is true. Start the time, take the audio length into account.
	/// When done play the other audio
	/// </summary>
	void Update () 
	{
		if (!countdown) 
		{
			return;
		}

		time -= Time.deltaTime;

		// Fires once, then countdown stays off until a new timer event arrives.
		if (time <= 0) 
		{
			countdown = false; 
			audioSource.clip = puzzleFailed;
			audioSource.volume = audioSettings.GetSoundFXVolume ();
			audioSource.loop = false;
			audioSource.Play ();
		}
	}

	/// <summary>
	/// Sets a audio to loop to let the player know the succeeded
	/// </summary>
	/// <param name="puzzleType"></param>
	private void PlayAudioSucces(object[] puzzleType)
	{
		if ((PuzzleTypes)puzzleType[0] == PuzzleTypes.HIEROGLYPH) 
		{
			// Stops the fail countdown so a solved puzzle never plays the fail sound.
			countdown = false;

			if (audioSource.isPlaying) 
			{
				audioSource.Stop ();
			}

			audioSource.clip = puzzleComplete;
			audioSource.volume = audioSettings.GetSoundFXVolume ();
			audioSource.loop = true;
			audioSource.Play ();
		}
	}

	/// <summary>
	/// Makes sure the countdown has been started
	/// </summary>
	/// <param name="data"></param>
	private void StartCustomTimer(object[] data)
	{
		if ((PuzzleTypes)data[1] == PuzzleTypes.HIEROGLYPH) 
		{
			// Started early by the clip length so the sound ends as time runs out, e.g. 60 s with
			// a 5 s clip starts at 55 s.
			time = (float)data [0] - puzzleFailed.length;
			countdown = true;
		}
	}
		
	/// <summary>
	/// Starts the audio fading to make sure the player doesnt need to hear the audio
	/// </summary>
	/// <param name="puzzleType"></param>
	private void StopAudio(object[] puzzleType)
	{
		// Fades out when the WATER puzzle starts; the disable comes 1 second after the 4-second
		// fade.
		if ((PuzzleTypes)puzzleType[0] == PuzzleTypes.WATER) 
		{
			StartCoroutine (AudioFading.FadeOut (audioSource, 4.0f));
			Invoke ("Disable", 5.0f);
		}
	}

	/// <summary>
	/// Disables the gamobject of the audiosource
	/// </summary>
	private void Disable()
	{
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Updates the audio incase the player has altered it
	/// </summary>
	/// <param name="volume"></param>
	private void UpdateVolume(object[] volume)
	{
		audioSource.volume = (float)volume [0];
	}
}
