// Stand-in for Photon Voice's PhotonVoiceNetwork: the voice server and the sound device are not
// rebuilt; it keeps the microphone device the game names.
using UnityEngine;

public static class PhotonVoiceNetwork
{
    static PhotonVoiceNetwork()
    {
        EngineHost.resetting += () => MicrophoneDevice = null;
    }

    /// <summary>The device the recorders record from; null: the default one.</summary>
    public static string MicrophoneDevice { get; set; }
}
