// Stand-in for Steamworks.NET's SteamManager script: Steam is started unless the host side starts it
// off (SteamHost.StartOff).
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized
    {
        get { return SteamHost.on; }
    }
}
