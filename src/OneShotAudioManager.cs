/*
 * Plays a clip once at a world position through one shared instance, at the sound-effects volume
 * from the options model that Start fetches, so PlaySound needs Start to have run.
 */
using UnityEngine;

/// <summary>
/// Plays one-shot sound effects in the world at the effects volume.
/// </summary>
public class OneShotAudioManager : MonoBehaviour
{
    public static OneShotAudioManager instance;

    private OptionsModel audioOptions;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // A later copy destroys its own game object and leaves the first instance in place.
        if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        audioOptions = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;
    }

    public void PlaySound(AudioClip clip, Vector3 position)
    {
        AudioSource.PlayClipAtPoint(clip, position, audioOptions.GetSoundFXVolume());
    }
}
