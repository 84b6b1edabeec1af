/*
 * Drives the projector's light and sound from play and stop events. Play turns the light on, plays
 * the start clip once and, after 2.5 seconds, switches to the looping running clip. Stop cancels
 * that pending switch, plays the shutdown clip and turns the light off. Volume follows the options
 * model's sound-effect volume at Start, before each clip and on volume-change events.
 */
using UnityEngine;

public class FilmProjectorView : MonoBehaviour
{
    public Light projectorLight;
    public AudioClip projectorStartSound;
    public AudioClip projectorPlayingSound;
    public AudioClip projectorShutdownSound;

    AudioSource audioSource;
    OptionsModel optionsModel;

    bool videoIsPlaying = false;

    void Start()
    {
        EventManager.StartListening("CHESS_PUZZLE_STOP_FILM_PROJECTOR", OnFilmScreenStop);
        EventManager.StartListening("CHESS_PUZZLE_PLAY_FILM_PROJECTOR", OnFilmScreenPlay);
        EventManager.StartListening("optionsSFXVolumeChanged", OnSFXVolumeChanged);

        projectorLight.gameObject.SetActive(false);
        audioSource = GetComponent<AudioSource>();
        optionsModel = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;
        audioSource.volume = optionsModel.GetSoundFXVolume();
    }

    void OnDestroy()
    {
        EventManager.StopListening("CHESS_PUZZLE_STOP_FILM_PROJECTOR", OnFilmScreenStop);
        EventManager.StopListening("CHESS_PUZZLE_PLAY_FILM_PROJECTOR", OnFilmScreenPlay);
        EventManager.StopListening("optionsSFXVolumeChanged", OnSFXVolumeChanged);
    }

    void OnFilmScreenPlay(object[] arg0)
    {
        videoIsPlaying = true;
        audioSource.clip = projectorStartSound;
        audioSource.loop = false;
        audioSource.volume = optionsModel.GetSoundFXVolume();
        audioSource.Play();
        // Invoke looks the method up by name, so renaming PlayProjectorPlayingSound silently
        // breaks both this call and the CancelInvoke call.
        Invoke("PlayProjectorPlayingSound", 2.5f);
        projectorLight.gameObject.SetActive(true);
    }

    void OnFilmScreenStop(object[] arg0)
    {
        // The stop handler acts only while playing, so repeated stop events do not replay the
        // shutdown sound.
        if (videoIsPlaying)
        {
            // Cancelling the pending switch keeps a stop that arrives within 2.5 seconds of play
            // from being followed by the running loop.
            CancelInvoke("PlayProjectorPlayingSound");
            audioSource.Stop();
            audioSource.clip = projectorShutdownSound;
            audioSource.loop = false;
            audioSource.volume = optionsModel.GetSoundFXVolume();
            audioSource.Play();
            videoIsPlaying = false;
            projectorLight.gameObject.SetActive(false);
        }
    }

    void PlayProjectorPlayingSound()
    {
        audioSource.Stop();
        audioSource.clip = projectorPlayingSound;
        // The running clip loops until a stop event replaces it with the shutdown clip.
        audioSource.loop = true;
        audioSource.volume = optionsModel.GetSoundFXVolume();
        audioSource.Play();
    }

    void OnSFXVolumeChanged(object[] arg0)
    {
        audioSource.volume = optionsModel.GetSoundFXVolume();
    }
}
