// Stand-in for the engine's Microphone: no sound device here; the devices are those the host side
// plugs in (EngineHost.microphones), none by default.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Microphone
    {
        internal static readonly List<string> plugged = new List<string>();

        static Microphone()
        {
            EngineHost.resetting += plugged.Clear;
        }

        /// <summary>A fresh array of the names of the plugged-in devices.</summary>
        public static string[] devices
        {
            get { return plugged.ToArray(); }
        }
    }

    public static partial class EngineHost
    {
        /// <summary>The microphones plugged in, by name; Reset unplugs them all.</summary>
        public static List<string> microphones
        {
            get { return Microphone.plugged; }
        }
    }
}
