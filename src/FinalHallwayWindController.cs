using UnityEngine;

public class FinalHallwayWindController : MonoBehaviour 
{
	public AudioSource windSource; // ref to the audiosource the wind will be played it
	public AudioClip windClip;  // ref to the wind audio
	public GameObject snowstorm; // ref to snowstorm
	private OptionsModel audioSettings;// ref to the audio settings

	/// <summary>
	/// Registers all listeners
	/// </summary>
	void Start () 
	{
		EventManager.StartListening ("optionsSFXVolumeChanged", UpdateVolume);
		EventManager.StartListening ("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", StartWindAudio);
		audioSettings = ModelManager.instance.GetModel ("OptionsModel") as OptionsModel;
	}

	private void OnDestroy()
	{
		EventManager.StopListening ("optionsSFXVolumeChanged", UpdateVolume);
		EventManager.StopListening ("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", StartWindAudio);
	}

	/// <summary>
	/// Starts listening to the puzzle that has been solved.
	/// If that puzzle is the last one activate the snowstorm and put a fading audio to play
	/// </summary>
	/// <param name="puzzleType"></param>
	private void StartWindAudio(object[] puzzleType)
	{
		// Only the THEATER solve starts the storm; other puzzle solves are ignored.
		if ((PuzzleTypes)puzzleType [0] == PuzzleTypes.THEATER) 
		{
			snowstorm.SetActive (true);
			windSource.clip = windClip;
			// The target volume is set before the fade, which ramps toward it over 3 seconds.
			windSource.volume = audioSettings.GetSoundFXVolume ();
			windSource.loop = true;
			StartCoroutine (AudioFading.FadeIn (windSource, 3f));
		}
	}

	/// <summary>
	/// Updates the incoming sound if user updated the volume
	/// </summary>
	/// <param name="volume"></param>
	private void UpdateVolume(object[] volume)
	{
		// Volume events must carry a float first argument; the live value replaces the starting
		// one.
		windSource.volume = (float)volume [0];
	}
}
