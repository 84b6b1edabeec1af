// Stand-in for the engine's Microphone: no sound device here; the devices are those the host side
// plugs in (EngineHost.PlugMicrophone), none by default.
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

        /// <summary>A fresh array of the plugged-in devices' names.</summary>
        public static string[] devices
        {
            get { return plugged.ToArray(); }
        }
    }

    public static partial class EngineHost
    {
        /// <summary>Plugs in microphones: Microphone.devices lists them until Reset.</summary>
        public static void PlugMicrophone(params string[] names)
        {
            Microphone.plugged.AddRange(names);
        }
    }
}
