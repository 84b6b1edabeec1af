// Stand-in for the engine's Microphone: the devices are those the host side plugs in
// (EngineHost.microphones); none by default.
namespace UnityEngine
{
    public static class Microphone
    {
        /// <summary>A fresh array of the names of the plugged-in devices.</summary>
        public static string[] devices
        {
            get { return EngineHost.microphones.ToArray(); }
        }
    }
}
