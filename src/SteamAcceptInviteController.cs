/*
 * Joins a Steam lobby when the user accepts an invite or starts with a +connect_lobby argument.
 * Once a lobby is entered, a member who is not its owner is moved to the lobby scene and into the
 * Photon room named after the lobby id. Start registers the Steam callbacks only if the Steam API
 * is initialized. The entered lobby id is kept in a static field so the STEAM_LEAVE_LOBBY event
 * can leave it. An invite accepted while in a Photon room starts leaving that room and requests
 * the lobby join in the same call.
 */
using System.Collections;
using UnityEngine;
using Steamworks;

[DisallowMultipleComponent]
public class SteamAcceptInviteController : MonoBehaviour
{
    /// <summary>
    /// Held in fields so the registered callbacks stay referenced; a callback object that is
    /// garbage collected stops receiving events.
    /// </summary>
    protected Callback<LobbyEnter_t> Callback_lobbyEnter;
    protected Callback<GameLobbyJoinRequested_t> Callback_gameLobbyJoinRequested;
    /// <summary>
    /// Static, so the last entered lobby id is shared across instances; LeaveSteamLobby leaves it
    /// and GoToLobbyAndJoinGame uses it as the Photon room name.
    /// </summary>
    private static ulong current_lobbyID;

    private ulong lobbyIDToJoin;

    /// <summary>
    /// Becomes true once the lobby scene is active; GoToLobbyAndJoinGame polls it and joins the
    /// Photon room only while it is true.
    /// </summary>
    private bool lobbyActive = false;

    private void Start()
    {
        EventManager.StartListening("STEAM_LEAVE_LOBBY", LeaveSteamLobby);

        if (SteamManager.Initialized)
        {
            Callback_lobbyEnter = Callback<LobbyEnter_t>.Create(OnLobbyEntered);
            Callback_gameLobbyJoinRequested = Callback<GameLobbyJoinRequested_t>.Create(OnGameLobbyJoinRequested);
        }

        ParseStartUpParams(System.Environment.GetCommandLineArgs());
    }

    private void OnDestroy()
    {
        EventManager.StopListening("STEAM_LEAVE_LOBBY", LeaveSteamLobby);
    }

    private void LeaveSteamLobby(object[] arg0)
    {
        SteamMatchmaking.LeaveLobby(new CSteamID(current_lobbyID));
        lobbyActive = false;
    }

    private void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t result)
    {
        Debug.Log("[STEAM]: Invite Accepted! - Joining Lobby");

        if (PhotonNetwork.room != null)
        {
            StartCoroutine("WaitForPlayerToLeaveRoom");
        }

        if (SteamManager.Initialized)
        {
            SteamMatchmaking.JoinLobby(result.m_steamIDLobby);
        }
    }

    IEnumerator WaitForPlayerToLeaveRoom()
    {
        float timeOut = 0.0f;
        // Requests the leave, then polls every half second; timeOut grows by 0.5 per pass, so it
        // reaches 10.0 after twenty passes, about ten seconds.
        PhotonNetwork.LeaveRoom();
        while (PhotonNetwork.room != null)
        {
            timeOut += 0.5f;
            yield return new WaitForSeconds(0.5f);
            Debug.Log("[SteamInvites]: Waiting for player to leave room - Time out: " + timeOut);
            if (timeOut == 10.0f)
            {
                StopCoroutine("WaitForPlayerToLeaveRoom");
                Debug.Log("[SteamInvites]: Leaving Timed out, break while loop - message could be displayed to user if required");
            }
        }

        StopCoroutine("WaitForPlayerToLeaveRoom");
    }

    private void OnLobbyEntered(LobbyEnter_t result)
    {
        // The id is stored before the response is checked, so a failed enter also replaces the
        // remembered lobby.
        current_lobbyID = result.m_ulSteamIDLobby;

        if (result.m_EChatRoomEnterResponse == (uint) EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
        {
            Debug.Log("[STEAM]: Lobby joined!");

            if (SteamManager.Initialized)
            {
                // The owner stops here; only other members run GoToLobbyAndJoinGame, which joins
                // the room named with the same id that SteamInviteController uses when it creates
                // the room.
                if (SteamMatchmaking.GetLobbyOwner(new CSteamID(current_lobbyID)) == SteamUser.GetSteamID())
                {
                    return;
                }
            }

            StartCoroutine("GoToLobbyAndJoinGame");
        }
        else
        {
            Debug.Log("[STEAM]: Failed to join lobby.");
        }
    }


    IEnumerator GoToLobbyAndJoinGame() 
    {
        // Waits one second, then loads the lobby scene if another scene is active and polls every
        // half second until it is. It then also waits for Photon to be connected and ready before
        // joining the room named by the lobby id's decimal string.
        yield return new WaitForSeconds(1.0f);

        if (SceneManagerHelper.ActiveSceneBuildIndex != (int)LoadingController.Scenes.LOBBY_SCENE)
        {
            lobbyActive = false;
            LoadingController.LoadScene(LoadingController.Scenes.LOBBY_SCENE);
        } else
        {
            lobbyActive = true;
        }

        while(!lobbyActive)
        {
            if (SceneManagerHelper.ActiveSceneBuildIndex == (int)LoadingController.Scenes.LOBBY_SCENE)
            {
                lobbyActive = true;
            }

            yield return new WaitForSeconds(0.5f);
        }

        while(!PhotonNetwork.connectedAndReady)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (lobbyActive)
        {
            PhotonNetwork.JoinRoom(current_lobbyID.ToString());
        }
    }

    private void ParseStartUpParams(string[] paramaters)
    {
        for (int index = 0; index < paramaters.Length; index++)
        {
            if (paramaters[index] == "+connect_lobby")
            {
                // The lobby id is the argument right after +connect_lobby; ulong.Parse throws on a
                // value that is not a number.
                lobbyIDToJoin = ulong.Parse(paramaters[index + 1]);
                if (SteamManager.Initialized)
                {
                    SteamMatchmaking.JoinLobby(new CSteamID(lobbyIDToJoin));
                }
            }
        }
    }
}
