// Stand-in for Photon Voice's PhotonVoiceNetwork: the voice server and the sound device are not
// rebuilt; it keeps the microphone device the game names.
using UnityEngine;

public partial class PhotonVoiceNetwork : MonoBehaviour
{
    /// <summary>The device the recorders use; null until the game sets it.</summary>
    public static string MicrophoneDevice;

    static PhotonVoiceNetwork()
    {
        EngineHost.resetting += () => MicrophoneDevice = null;
    }
}
