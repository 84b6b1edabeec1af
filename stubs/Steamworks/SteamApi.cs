// Stand-in for Steamworks.NET's SteamMatchmaking, SteamUser, SteamUserStats, SteamFriends and
// SteamUtils: they act on the Steam stand-in (SteamHost) and throw, as Steamworks.NET does, when
// Steam is off.
using System;
using UnityEngine;

namespace Steamworks
{
    public static partial class SteamMatchmaking
    {
        /// <summary>The user owns the new lobby: LobbyCreated_t, then LobbyEnter_t, at the next frame.</summary>
        public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
        {
            SteamHost.Check();
            CSteamID id = SteamHost.NewLobby(SteamHost.user, eLobbyType, cMaxMembers);
            SteamAPICall_t call = SteamHost.NewCall();
            SteamHost.Later(() =>
            {
                SteamHost.Complete(call, new LobbyCreated_t { m_ulSteamIDLobby = id.m_SteamID });
                SteamHost.Raise(new LobbyEnter_t { m_ulSteamIDLobby = id.m_SteamID, m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess });
            });
            return call;
        }

        public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
        {
            // Whether the lobby exists, is full or already holds the user is decided only when the
            // queued action runs at the next frame, not at the call.
            SteamHost.Check();
            SteamHost.Later(() =>
            {
                SteamHost.Lobby lobby;
                EChatRoomEnterResponse response = EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
                if (!SteamHost.lobbies.TryGetValue(steamIDLobby, out lobby))
                {
                    response = EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
                }
                else if (!lobby.members.Contains(SteamHost.user))
                {
                    if (lobby.members.Count >= lobby.maxMembers)
                    {
                        response = EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
                    }
                    else
                    {
                        lobby.members.Add(SteamHost.user);
                    }
                }
                SteamHost.Raise(new LobbyEnter_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_EChatRoomEnterResponse = (uint)response });
            });
            // This handle is never completed, so a CallResult set to it never runs and only the
            // LobbyEnter_t callback reports the join, whereas Steam delivers LobbyEnter_t as a
            // call result too.
            return SteamHost.NewCall();
        }

        /// <summary>Nothing if the user is not in it; a lobby left empty is gone.</summary>
        public static void LeaveLobby(CSteamID steamIDLobby)
        {
            SteamHost.Check();
            SteamHost.Lobby lobby;
            if (SteamHost.lobbies.TryGetValue(steamIDLobby, out lobby) && lobby.members.Remove(SteamHost.user) && lobby.members.Count == 0)
            {
                SteamHost.lobbies.Remove(steamIDLobby);
            }
        }

        public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
        {
            SteamHost.Check();
            SteamHost.Lobby lobby;
            // Any lobby held here gives its owner, even when the user is not a member, while Steam
            // gives it only to members.
            return SteamHost.lobbies.TryGetValue(steamIDLobby, out lobby) ? lobby.owner : new CSteamID();
        }
    }

    public static partial class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            SteamHost.Check();
            return SteamHost.user;
        }
    }

    public static partial class SteamUserStats
    {
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            SteamHost.Check();
            // Any name counts here and the call always returns true, while Steam returns false for
            // a name the app does not define.
            pbAchieved = SteamHost.achievements.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            SteamHost.Check();
            SteamHost.achievements.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            SteamHost.Check();
            SteamHost.statsStored++;
            return true;
        }
    }

    public static partial class SteamFriends
    {
        public static string GetPersonaName()
        {
            SteamHost.Check();
            return SteamHost.personaName;
        }

        public static bool SetRichPresence(string pchKey, string pchValue)
        {
            SteamHost.Check();
            SteamHost.richPresence[pchKey] = pchValue;
            return true;
        }

        public static void SetPlayedWith(CSteamID steamIDUserPlayedWith)
        {
            SteamHost.Check();
            SteamHost.playedWith.Add(steamIDUserPlayedWith);
        }

        /// <summary>The image handle of a known user's avatar (1 the user, 2 the friend); 0 for others;
        /// -1 while Steam still loads the avatars.</summary>
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend)
        {
            SteamHost.Check();
            return SteamHost.avatarsLoading ? -1 : steamIDFriend == SteamHost.user ? 1 : steamIDFriend == SteamHost.friend ? 2 : 0;
        }

        public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
        {
            Overlay("invite dialog for lobby " + steamIDLobby);
        }

        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
            Overlay("store page of app " + nAppID);
        }

        static void Overlay(string request)
        {
            SteamHost.Check();
            SteamHost.overlay.Add(request);
            Debug.Log("[Steam overlay]: " + request);
        }
    }

    public static partial class SteamUtils
    {
        /// <summary>Avatars are 184x184 images, black with a white top row.</summary>
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            SteamHost.Check();
            bool known = iImage == 1 || iImage == 2;
            pnWidth = pnHeight = known ? SteamHost.AvatarSize : 0u;
            return known;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            uint width;
            uint height;
            if (!GetImageSize(iImage, out width, out height) || nDestBufferSize != width * height * 4)
            {
                return false;
            }
            Array.Clear(pubDest, 0, nDestBufferSize);
            // Steam gives the rows top first.
            Array.Fill(pubDest, (byte)255, 0, (int)width * 4);
            return true;
        }
    }
}
