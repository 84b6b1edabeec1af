// Stand-in for Photon Voice 1.x (PhotonVoiceNetwork, PhotonVoiceRecorder): the voice server and the
// sound device are not rebuilt; they keep the state the game sets and nothing is heard.
using UnityEngine;

public static class PhotonVoiceNetwork
{
    internal static bool connected;

    static PhotonVoiceNetwork()
    {
        EngineHost.resetting += () =>
        {
            connected = false;
            MicrophoneDevice = null;
        };
    }

    /// <summary>The device the recorders record from; null: the default one.</summary>
    public static string MicrophoneDevice { get; set; }

    /// <summary>Joins the voice room of the PUN room this client is in (again: nothing changes).</summary>
    public static void Connect()
    {
        connected = PhotonNetwork.inRoom;
    }

    public static void Disconnect()
    {
        connected = false;
    }
}

public class PhotonVoiceRecorder : MonoBehaviour
{
    double calibratedUntil = -1;

    public bool Transmit { get; set; }

    /// <summary>True for the game-time milliseconds the last VoiceDetectorCalibrate asked for.</summary>
    public bool VoiceDetectorCalibrating
    {
        get { return EngineHost.now < calibratedUntil - 1e-6; }
    }

    public void VoiceDetectorCalibrate(int durationMs)
    {
        calibratedUntil = EngineHost.now + durationMs / 1000.0;
    }
}
