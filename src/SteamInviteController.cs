/*
 * Creates a private two-member Steam lobby each time the component is enabled. When the user
 * starts inviting, it opens the Steam invite overlay for that lobby and creates a hidden
 * two-player Photon room named after the lobby id. The lobby id arrives later through
 * OnLobbyCreated, and FixedUpdate keeps the invite button disabled until then. Without Steam, an
 * error message is shown and the panel closes; the outcome of room creation is reported through
 * matchmaking events and MessageModel.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SteamInviteController : Photon.PunBehaviour
{
    public InputField roomNameInputField;
    public Button inviteAFriendButton;

    /// <summary>
    /// Photon's room size is a byte because RoomOptions.MaxPlayers takes one; the Steam lobby size
    /// below is an int for CreateLobby.
    /// </summary>
    private byte maxAmountOfPlayers = 2;

    private int maxAmountOfPlayersRoom = 2;
    private CSteamID m_Lobby;

    /// <summary>
    /// Kept in a field so the pending call result stays referenced until Steam delivers the
    /// LobbyCreated_t result.
    /// </summary>
    private CallResult<LobbyCreated_t> OnLobbyCreatedCallResult;

    /// <summary>
    /// Custom property key that holds the typed room name; listing it in
    /// CustomRoomPropertiesForLobby makes Photon expose it in lobby room listings.
    /// </summary>
    private const string customRoomName = "CustomRoomName";

    private void OnEnable()
    {
        if (SteamManager.Initialized)
        {
            // Reset to the zero id so the invite button stays disabled until this new lobby is
            // created.
            m_Lobby = new CSteamID();
            OnLobbyCreatedCallResult = CallResult<LobbyCreated_t>.Create(OnLobbyCreated);
            SteamAPICall_t handle = SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePrivate, maxAmountOfPlayersRoom);
            OnLobbyCreatedCallResult.Set(handle);

            // Random.Range with ints excludes the upper bound, so names run from Room0 to
            // Room9999; the field is locked so the user cannot change the name.
            roomNameInputField.text = "Room" + Random.Range(0, 10000);
            roomNameInputField.interactable = false;
        }
        else
        {
            MessageModel.instance.SetButtonState(true);
            MessageModel.instance.SetCurrentMessage("Failed to connect to steam services");
            EventManager.TriggerEvent("STEAM_CLOSE_INVITE_PANEL", true);
            EventManager.TriggerEvent("matchmakingMessageStatus", true);
        }
    }

    /// <summary>
    /// The invite button stays enabled only while the trimmed room name is not empty and the lobby
    /// has been created.
    /// </summary>
    private void FixedUpdate()
    {
        if (roomNameInputField.text.Trim() != string.Empty && m_Lobby.m_SteamID != 0)
        {
            inviteAFriendButton.interactable = true;
        } else
        {
            inviteAFriendButton.interactable = false;
        }
    }

    /// <summary>
    /// Stores the lobby id; a failed creation (an IO failure, or lobby id 0) stores none.
    /// </summary>
    private void OnLobbyCreated(LobbyCreated_t pCallback, bool bIOFailure)
    {
        if (bIOFailure || pCallback.m_ulSteamIDLobby == 0)
        {
            return;
        }
        m_Lobby = new CSteamID(pCallback.m_ulSteamIDLobby);
        Debug.Log("STEAM: Lobby Created");
    }

    public void StartInvitingProcess()
    {
        MessageModel.instance.SetCurrentMessage("Creating Room");
        MessageModel.instance.SetButtonState(false);

        EventManager.TriggerEvent("matchmakingMessageStatus", true);

        SteamFriends.ActivateGameOverlayInviteDialog(m_Lobby);

        string roomName = roomNameInputField.text.Trim();

        // IsVisible false keeps the room out of listings and random joins, so it is joined by its
        // name, the lobby id that invitees receive.
        RoomOptions roomOptions = new RoomOptions() { IsVisible = false, CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { customRoomName, roomName } }, CustomRoomPropertiesForLobby = new string[] { customRoomName }, MaxPlayers = maxAmountOfPlayers };

        // The invite button waits for the lobby callback, so m_Lobby holds the created lobby.
        PhotonNetwork.CreateRoom(m_Lobby.ToString(), roomOptions, null);

        EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "INVITE_A_FRIEND");
    }

    public void CancelInviteProcess()
    {
        EventManager.TriggerEvent("STEAM_LEAVE_LOBBY");
        EventManager.TriggerEvent("STEAM_CLOSE_INVITE_PANEL", true);
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();

        EventManager.TriggerEvent("matchmakingMessageStatus", false);
        EventManager.TriggerEvent("STEAM_CLOSE_INVITE_PANEL", false);
        EventManager.TriggerEvent("matchmakingRoomStatus", true);
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        base.OnPhotonCreateRoomFailed(codeAndMsg);
        EventManager.TriggerEvent("matchmakingMessageStatus", false);
        EventManager.TriggerEvent("STEAM_CLOSE_INVITE_PANEL", true);
        MessageModel.instance.SetButtonState(true);
        MessageModel.instance.SetCurrentMessage("Failed to create room");
        EventManager.TriggerEvent("matchmakingMessageStatus", true);
    }
}
