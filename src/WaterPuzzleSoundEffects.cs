/*
 * Plays looping water sounds for the water puzzle. The raise event starts the raising clip when
 * its flag is true and the draining clip when it is false. The open-doors event fades the sound
 * out over one second and deactivates the object half a second after the fade ends. Changes to the
 * sound-effect volume option are applied to the source as they happen.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaterPuzzleSoundEffects : MonoBehaviour
{
    public AudioClip waterRaising;
    public AudioClip waterDraining;
    public AudioSource audioSource;
    private OptionsModel audioSettings;

    void Start()
    {
        EventManager.StartListening(WaterEventTypes.RAISE_WATER_LEVEL, PlayAudio);
        EventManager.StartListening(WaterEventTypes.OPEN_DOORS, StopAudio);
        EventManager.StartListening("optionsSFXVolumeChanged", UpdateVolume);

        audioSettings = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;
    }

    private void OnDestroy()
    {
        EventManager.StopListening(WaterEventTypes.RAISE_WATER_LEVEL, PlayAudio);
        EventManager.StopListening(WaterEventTypes.OPEN_DOORS, StopAudio);
        EventManager.StopListening("optionsSFXVolumeChanged", UpdateVolume);
    }

    #region PlayAudio
    void PlayAudio(object [] state)
    {
        // Stopping first means a new raise event always replaces the current loop.
        if ( audioSource.isPlaying )
        {
            audioSource.Stop();
        }

        if ( (bool)state[0] )
        {
            audioSource.clip = waterRaising;
            audioSource.loop = true;
            audioSource.volume = audioSettings.GetSoundFXVolume();
            audioSource.Play();
        }
        else
        {
            audioSource.clip = waterDraining;
            audioSource.loop = true;
            audioSource.volume = audioSettings.GetSoundFXVolume();
            audioSource.Play();
        }
    }
    #endregion

    #region StopAudio
    void StopAudio(object[] arg0)
    {
        StartCoroutine(AudioFading.FadeOut(audioSource, 1.0f));
        // The 1.5 s delay gives the 1.0 s fade time to finish before the object is deactivated.
        Invoke("Disable", 1.5f);
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region UpdateVoume
    void UpdateVolume(object [] volume)
    {
        // The first payload element must be a float; it replaces the volume at once.
        audioSource.volume = (float)volume[0];
    }
    #endregion
}
