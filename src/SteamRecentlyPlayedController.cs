/*
 * On joining a room, sends the local Steam id as text to all other clients with a buffered RPC, so
 * players who join later also receive it. Each receiver records that user as played-with in Steam.
 */
using System;
using UnityEngine;
using Steamworks;

[RequireComponent(typeof(PhotonView))]
public class SteamRecentlyPlayedController : Photon.PunBehaviour
{
    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        SetRecentPlayer();
    }

    void SetRecentPlayer()
    {
        if (SteamManager.Initialized)
        {
            CSteamID user = SteamUser.GetSteamID();
            photonView.RPC("SendPlayerID", PhotonTargets.OthersBuffered, user.ToString());
        }
    }

    [PunRPC]
    public void SendPlayerID(string playerID)
    {
        if (SteamManager.Initialized)
        {
            UInt64 playerIDuInt64 = Convert.ToUInt64(playerID);
            SteamFriends.SetPlayedWith(new CSteamID(playerIDuInt64));
        }
    }
}
