// Stand-in for the engine's UnityEngine.Video: a clip is a blank placeholder with a name and a length
// (EngineHost.VideoClip); a player shows nothing and counts its clip's time while it is enabled on an
// active object, raising loopPointReached when the clip's length has passed.
namespace UnityEngine.Video
{
    public partial class VideoClip : Object
    {
        internal double length;
    }

    public partial class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoClip clip;
        public bool isLooping;
        double played;

        public event EventHandler loopPointReached;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            played = 0;
        }

        /// <summary>At the clip's end: loopPointReached, then from the start again if looping, else stopped.</summary>
        void Update()
        {
            if (!isPlaying || clip == null)
            {
                return;
            }
            played += Time.deltaTime;
            if (played < clip.length - 1e-6)
            {
                return;
            }
            if (isLooping)
            {
                played -= clip.length;
            }
            else
            {
                Stop();
            }
            if (loopPointReached != null)
            {
                loopPointReached(this);
            }
        }
    }
}
