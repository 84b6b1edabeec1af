/*
 * Shows and hides the Steam invite panel and the lobby's invite button in response to events; the
 * first argument of the open and close events sets the button's visibility. It raises
 * STEAM_LEAVE_LOBBY both when the game starts and when the Photon room is left, and it hides the
 * invite button while in a room.
 */
using UnityEngine;
using Steamworks;

public class SteamInviteAFriendPanelController : Photon.PunBehaviour
{

    public GameObject steamPanel;
    public GameObject inviteButtonLobby;

    void Start()
    {
        EventManager.StartListening("STEAM_OPEN_INVITE_PANEL", OpenPanel);
        EventManager.StartListening("STEAM_CLOSE_INVITE_PANEL", ClosePanel);
        EventManager.StartListening("lobby_StartingGame", GameIsStarting);
    }

    void OnDestroy()
    {
        EventManager.StopListening("STEAM_OPEN_INVITE_PANEL", OpenPanel);
        EventManager.StopListening("STEAM_CLOSE_INVITE_PANEL", ClosePanel);
        EventManager.StopListening("lobby_StartingGame", GameIsStarting);
    }

    void OpenPanel(object[] buttonState)
    {
        steamPanel.SetActive(true);
        // The event's first argument must be a bool; OpenPanelButton passes true.
        inviteButtonLobby.SetActive((bool)buttonState[0]);
    }

    void ClosePanel(object[] buttonState)
    {
        steamPanel.SetActive(false);
        inviteButtonLobby.SetActive((bool)buttonState[0]);
    }

    void GameIsStarting(object[] arg0)
    {
        EventManager.TriggerEvent("STEAM_LEAVE_LOBBY");
    }

    public void OpenPanelButton() 
    {
        EventManager.TriggerEvent("STEAM_OPEN_INVITE_PANEL", true);
    }


    public override void OnLeftRoom()
    {
        base.OnLeftRoom();
        inviteButtonLobby.SetActive(true);
        EventManager.TriggerEvent("STEAM_LEAVE_LOBBY");
    }
    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        inviteButtonLobby.SetActive(false);
    }
}
