/*
 * Switches looping wind and interior ambience in response to puzzle events, fading sources through
 * AudioFading coroutines. The first snow-intensity event fades in the storm loop and fades out the
 * calm loop. Solving the dungeon puzzle starts the calm and inside loops, and solving chess fades
 * from storm back to calm. Stepping on the spikes puzzle start slab fades out the calm, generator
 * and inside sources, then disables all four sources. Starting volumes come from the options
 * model, and SFX volume changes update the calm and storm sources.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ChessPuzzleWindAudioController : MonoBehaviour
{
    [Header("Extra - Gen Audio")]
    public AudioSource generatorSource;

    [Space(10)] public AudioClip audioClipCalm;

    public AudioClip audioClipStorm;

    public AudioClip audioClipInside;

    public AudioSource audioCalm;
    public AudioSource audioStorm;
    public AudioSource audioInside;

    private OptionsModel audioSettings;

    /// <summary>
    /// Latches on the first SET_SNOW_PARTICLE_INTENSITY event, so later intensity changes do not
    /// restart the storm fade.
    /// </summary>
    private bool stormActivated = false;

    private void Start()
    {
        EventManager.StartListening(PuzzleEventTypes.PLAYER_SOLVED_PUZZLE, StartAudioCalm);
        EventManager.StartListening(PuzzleEventTypes.PLAYER_STEPPED_ON_START_PUZZLE_SLAB, StopAllAudio);
        EventManager.StartListening(ChessPuzzleEventTypes.SET_SNOW_PARTICLE_INTENSITY, StartStormAudio);
        EventManager.StartListening("optionsSFXVolumeChanged", UpdateVolume);

        audioSettings = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;
    }

    private void OnDestroy()
    {
        EventManager.StopListening(PuzzleEventTypes.PLAYER_SOLVED_PUZZLE, StartAudioCalm);
        EventManager.StopListening(PuzzleEventTypes.PLAYER_STEPPED_ON_START_PUZZLE_SLAB, StopAllAudio);
        EventManager.StopListening(ChessPuzzleEventTypes.SET_SNOW_PARTICLE_INTENSITY, StartStormAudio);
        EventManager.StopListening("optionsSFXVolumeChanged", UpdateVolume);
    }

    /// <summary>
    /// Only the calm and storm sources follow the new value, while the inside and generator sources
    /// keep theirs.
    /// </summary>
    private void UpdateVolume(object[] volume)
    {
        audioCalm.volume = (float)volume[0];
        audioStorm.volume = (float)volume[0];
    }

    private void StartAudioCalm(object[] puzzleType)
    {
        // Puzzle types other than DUNGEON and CHESS fall through with no audio change.
        if ((PuzzleTypes)puzzleType[0] == PuzzleTypes.DUNGEON)
        {
            EventManager.TriggerEvent("soundPuzzleSoundtrackStarted");
            
            audioCalm.clip = audioClipCalm;
            audioCalm.volume = audioSettings.GetSoundFXVolume();
            audioCalm.loop = true;
            StartCoroutine(AudioFading.FadeIn(audioCalm, 4f));

            audioInside.clip = audioClipInside;
            audioInside.volume = audioSettings.GetSoundFXVolume();
            audioInside.loop = true;
            StartCoroutine(AudioFading.FadeIn(audioInside, 4f));
            
        }
        else if ((PuzzleTypes)puzzleType[0] == PuzzleTypes.CHESS)
        {
            EventManager.TriggerEvent("soundPuzzleSoundtrackEnded", (PuzzleTypes)puzzleType[0]);
            
            audioCalm.clip = audioClipCalm;
            audioCalm.volume = audioSettings.GetSoundFXVolume();
            audioCalm.loop = true;
            StartCoroutine(AudioFading.FadeIn(audioCalm, 2f));

            StartCoroutine(AudioFading.FadeOut(audioStorm, 2f));
        }
    }

    private void StartStormAudio(object[] arg0)
    {
        if (!stormActivated)
        {
            stormActivated = true;
            audioStorm.clip = audioClipStorm;
            audioStorm.volume = audioSettings.GetSoundFXVolume();
            audioStorm.loop = true;
            StartCoroutine(AudioFading.FadeIn(audioStorm, 2f));

            StartCoroutine(AudioFading.FadeOut(audioCalm, 2f));
        }
    }

    private void StopAllAudio(object[] puzzleType)
    {
        // Slab events for any other puzzle type are ignored.
        if ((PuzzleTypes)puzzleType[0] == PuzzleTypes.SPIKES)
        {
            StartCoroutine(AudioFading.FadeOut(audioCalm, 2f));
            StartCoroutine(AudioFading.FadeOut(generatorSource, 2f));
            StartCoroutine(AudioFading.FadeOut(audioInside, 2f));
            // The 3 second delay lets the 2 second fades finish before the sources are disabled.
            // Invoke looks the method up by name, so renaming DisableAudioSources needs this
            // string changed too.
            Invoke("DisableAudioSources", 3f);
        }
    }

    void DisableAudioSources()
    {
        generatorSource.enabled = false;
        audioCalm.enabled = false;
        audioStorm.enabled = false;
        audioInside.enabled = false;
    }

}
