using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines that fade an AudioSource in or out over the given seconds.
/// </summary>
public static class AudioFading
{
    /// <summary>
    /// Plays the source from 0 up to the volume it had when called.
    /// </summary>
    public static IEnumerator FadeIn(AudioSource audioSource, float seconds)
    {
        float targetVolume = audioSource.volume;
        audioSource.volume = 0f;
        audioSource.Play();
        while (audioSource.volume < targetVolume)
        {
            audioSource.volume = Mathf.MoveTowards(audioSource.volume, targetVolume, targetVolume * Time.deltaTime / seconds);
            yield return null;
        }
    }

    /// <summary>
    /// Lowers the source to 0, then stops it.
    /// </summary>
    public static IEnumerator FadeOut(AudioSource audioSource, float seconds)
    {
        float startVolume = audioSource.volume;
        while (audioSource.volume > 0f)
        {
            audioSource.volume = Mathf.MoveTowards(audioSource.volume, 0f, startVolume * Time.deltaTime / seconds);
            yield return null;
        }
        audioSource.Stop();
    }
}
