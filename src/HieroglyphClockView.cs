using UnityEngine;

public class HieroglyphClockView : MonoBehaviour 
{
	public AudioClip clockAudio; // ref to the audioclip of the clock
	public AudioSource clockSource; // ref to the audiosource
	private OptionsModel audioSettings; //ref to the audiosource

	void Start () 
	{
		audioSettings = ModelManager.instance.GetModel ("OptionsModel") as OptionsModel;
		EventManager.StartListening ("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", StartAudio);
		EventManager.StartListening ("PUZZLE_EVENT_PUZZLE_HAS_ENDED", StopAudio);
		EventManager.StartListening ("optionsSFXVolumeChanged", UpdateVolume);
	}

	private void OnDestroy()
	{
		EventManager.StopListening ("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", StartAudio);
		EventManager.StopListening ("PUZZLE_EVENT_PUZZLE_HAS_ENDED", StopAudio);
		EventManager.StopListening ("optionsSFXVolumeChanged", UpdateVolume);
	}

	/// <summary>
	/// Checks which puzzle has been started activate the puzzle and needed audio
	/// </summary>
	/// <param name="type"></param>
	private void StartAudio(object[] puzzleType)
	{
		// Every slab start reaches this handler; only the HIEROGLYPH start plays the clock.
		if ((PuzzleTypes)puzzleType[0] == PuzzleTypes.HIEROGLYPH) 
		{
			clockSource.clip = clockAudio;
			clockSource.volume = audioSettings.GetSoundFXVolume ();
			clockSource.Play ();
		}
	}

	/// <summary>
	/// Checks which puzzle has ended and deactivates the clock
	/// </summary>
	/// <param name="puzzleType"></param>
	private void StopAudio(object[] puzzleType)
	{
		if ((PuzzleTypes)puzzleType[0] == PuzzleTypes.HIEROGLYPH) 
		{
			clockSource.Stop ();
			// Deactivating stops this object's Update and later use; listeners stay registered
			// until it is destroyed.
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Updates the audio incase the player has altered it
	/// </summary>
	/// <param name="volume"></param>
	private void UpdateVolume(object[] volume)
	{
		clockSource.volume = (float)volume [0];
	}
}
