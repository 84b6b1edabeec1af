// Stand-in for the engine's audio: a clip is a blank placeholder with a name and a length, and an
// AudioSource keeps the state the game sets; no sound is played.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A blank clip of lengthSamples samples at frequency per second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;
        double startedAt;
        double pausedAfter = -1;

        /// <summary>From Play until Stop, or until the clip's length has passed unless it loops.</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || EngineHost.now - startedAt < clip.length); }
        }

        /// <summary>From the start, or on from where Pause left it.</summary>
        public void Play()
        {
            playing = true;
            startedAt = EngineHost.now - Math.Max(pausedAfter, 0);
            pausedAfter = -1;
        }

        public void Stop()
        {
            playing = false;
            pausedAfter = -1;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                pausedAfter = EngineHost.now - startedAt;
            }
            playing = false;
        }

        /// <summary>As the engine does it: a "One shot audio" object at the point plays the clip and is
        /// destroyed when the clip's length has passed.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }

        /// <summary>A one-shot sound changes none of the source's state.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
