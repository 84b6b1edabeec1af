/*
 * Plays a per-puzzle soundtrack on one AudioSource in response to EventManager events. A
 * puzzle-start event picks the SoundtrackModel whose puzzleType matches, sets its first clip and
 * fades it in, and a puzzle-end event fades it out. Start subscribes the five handlers and then
 * the subclass's own through RegisterListeners, and OnDestroy unsubscribes them the same way.
 * isActive is set on start and cleared on stop, and it gates the volume, pause and dampening
 * handlers so they act only while a soundtrack is playing.
 */
using UnityEngine;
using UnityEngine.Events;

//Attach this script to the audiomanager
//And fill in the inspector. Make sure to link the (same) soundtracks in all genericAudioManager scripts
public abstract class BaseSoundtrackController : MonoBehaviour
{
	[Header ("What tracks will be used in the puzzle")]
	public SoundtrackModel[] soundtracksOfPuzzles;

	[Header ("AudioSource that should play the soundtrack")]
	public AudioSource audioSourceOfPuzzle;


    /// <summary>
    /// Fetched in Start; StartSoundtrack and the restore branch of DempenMusicVolume take the base
    /// music volume from it.
    /// </summary>
    private OptionsModel audioOptions;

    private bool isActive = false;


    protected abstract void RegisterListeners();

    protected abstract void RemoveListeners();

    [Header("Fade speed")]
    public float fadeSpeed = 1.0F ;

	void Start ()
    { 
        EventManager.StartListening("PUZZLE_EVENT_NEW_PUZZLE_STARTED", StartSoundtrack);
        EventManager.StartListening("PUZZLE_EVENT_PUZZLE_HAS_ENDED", StopSoundtrack);  
        EventManager.StartListening("optionsMusicVolumeChanged", UpdateVolume);
        EventManager.StartListening("soundPausePuzzleAudio", PausePuzzleMusic);
        EventManager.StartListening("soundDempenPuzzleAudio", DempenMusicVolume);

        this.RegisterListeners();


        audioOptions = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;

    }

    void OnDestroy()
    {
        {
            EventManager.StopListening("PUZZLE_EVENT_NEW_PUZZLE_STARTED", StartSoundtrack);
            EventManager.StopListening("PUZZLE_EVENT_PUZZLE_HAS_ENDED", StopSoundtrack);
            EventManager.StopListening("optionsMusicVolumeChanged", UpdateVolume);
            EventManager.StopListening("soundPausePuzzleAudio", PausePuzzleMusic);
            EventManager.StopListening("soundDempenPuzzleAudio", DempenMusicVolume);
  

            this.RemoveListeners();

        }
    }

    /// <summary>
    /// puzzleType[0] must be a boxed PuzzleTypes value, or the cast throws.
    /// </summary>
    private void StartSoundtrack (object[] puzzleType)
    {
        // Every matching entry is applied in turn, so with duplicate types the last match sets the
        // clip and each match fires its own started event.
        for (int i = 0; i < soundtracksOfPuzzles.Length; i++)
        {
            if (soundtracksOfPuzzles[i].puzzleType == (PuzzleTypes)puzzleType[0])
            {
                EventManager.TriggerEvent("soundPuzzleSoundtrackStarted", new object[] { soundtracksOfPuzzles[i].puzzleType });

                //Set audio and fade in
                audioSourceOfPuzzle.clip = soundtracksOfPuzzles[i].audioClip[0];
               audioSourceOfPuzzle.loop = soundtracksOfPuzzles[i].shouldLoop;
                audioSourceOfPuzzle.volume = audioOptions.GetMusicVolume();
                StartCoroutine(AudioFading.FadeIn(audioSourceOfPuzzle, fadeSpeed));
                isActive = true;


            }
        }
    }

    private void StopSoundtrack(object[] puzzleType)
    {
        for (int i = 0; i < soundtracksOfPuzzles.Length; i++)
        {

            // Same matching as StartSoundtrack; with no match, isActive and the source stay
            // unchanged.
            if (soundtracksOfPuzzles[i].puzzleType == (PuzzleTypes)puzzleType[0])
            {
                EventManager.TriggerEvent("soundPuzzleSoundtrackEnded", new object[] { soundtracksOfPuzzles[i].puzzleType });

                //Fade out
                StartCoroutine(AudioFading.FadeOut(audioSourceOfPuzzle, fadeSpeed));
  

                isActive = false;

            }
        }

    }

    private void UpdateVolume(object[] volumeValue)
    {
        // volumeValue[0] must be a boxed float; changes arriving while inactive are dropped, and
        // the next StartSoundtrack reads the options volume instead.
        if (isActive)
         audioSourceOfPuzzle.volume = (float)volumeValue[0];
    }


    private void PausePuzzleMusic(object[] state)
    {
        if (isActive)
        {
            if ((bool)state[0])
            {
                audioSourceOfPuzzle.Pause();
            }
            else {
                audioSourceOfPuzzle.Play();

            }
        }

    }
 


    private void DempenMusicVolume (object[] values)
    {
        if (isActive)
        {
            // values[0] chooses dampen or restore and values[1] is the factor, e.g. volume 0.8
            // with factor 0.5 gives 0.4; repeated dampening compounds, and false resets to the
            // options volume rather than dividing back.
            if ((bool)values[0])
            {
                audioSourceOfPuzzle.volume = audioSourceOfPuzzle.volume * (float)values[1];
            }
            else
                audioSourceOfPuzzle.volume = audioOptions.GetMusicVolume();
        }
    }


}
