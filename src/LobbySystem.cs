/*
 * Drives the lobby screen. On start it leaves any room still joined, and while enabled it
 * refreshes the online player count every five seconds. It also handles the JOIN_ROOM and
 * CHECK_PASSWORD events. Joining looks the room up in Photon's cached room list. A room with an
 * empty password joins at once. Otherwise the stored password hash and room name are kept, and the
 * password prompt is opened. CheckPassword then compares the typed password's hash with the stored
 * one. The button methods only play a click and fire matchmaking events or load a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LobbySystem : Photon.PunBehaviour
{
    public Text playerCount;
    public GameObject joiningRoomPanel;
    public GameObject joinPanel;

    /// <summary>
    /// Stored hash of the room awaiting a password, set by JoinSelectedRoom and read by
    /// CheckPassword.
    /// </summary>
    private string correctPassword;
    private string roomToJoin;

    void Start()
    {
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
    }

    void OnEnable()
    {
        EventManager.StartListening(MatchmakingEventTypes.JOIN_ROOM, JoinSelectedRoom);
        EventManager.StartListening(MatchmakingEventTypes.CHECK_PASSWORD, CheckPassword);
        // Starts at once and repeats every 5 seconds until OnDisable cancels it by name.
        InvokeRepeating("UpdatePlayerCount", 0.0f, 5.0f);
    }

    void OnDisable()
    {
        EventManager.StopListening(MatchmakingEventTypes.JOIN_ROOM, JoinSelectedRoom);
        EventManager.StopListening(MatchmakingEventTypes.CHECK_PASSWORD, CheckPassword);
        CancelInvoke("UpdatePlayerCount");
    }

    private void UpdatePlayerCount()
    {
        playerCount.text = "Players online: " + PhotonNetwork.countOfPlayers.ToString();
    }

    private void OpenJoinPanel(object[] arg0)
    {
        joiningRoomPanel.SetActive(true);
    }

    void JoinSelectedRoom(object[] name)
    {
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        // The event payload's first element is the room name sent by a server list item.
        string roomname = (string)name[0];

        for (int i = 0; i < rooms.Length; i++)
        {
            if (rooms[i].name == roomname)
            {
                // Rooms are matched by exact name. An empty password property means the room is
                // open to anyone.
                if ((string)rooms[i].customProperties["password"] == string.Empty)
                {
                    joinPanel.SetActive(true);
                    PhotonNetwork.JoinRoom(roomname);
                }
                else
                {
                    EventManager.TriggerEvent(MatchmakingEventTypes.INPUT_PASSWORD_STATUS, true);
                    correctPassword = (string)rooms[i].customProperties["password"];
                    roomToJoin = roomname;
                }
            }
        }
    }

    void CheckPassword(object[] password)
    {
        // The typed text is hashed with the same room name used when the room was created, so
        // equal passwords give equal hashes. A mismatch fires PASSWORD_INCORRECT and keeps the
        // prompt open.
        if(correctPassword == HashPassword(roomToJoin, (string)password[0]))
        {
            EventManager.TriggerEvent(MatchmakingEventTypes.INPUT_PASSWORD_STATUS, false);
            joinPanel.SetActive(true);

            PhotonNetwork.JoinRoom(roomToJoin);
        }
        else
        {
            EventManager.TriggerEvent(MatchmakingEventTypes.PASSWORD_INCORRECT);
        }
    }

    /// <summary>
    /// What a room keeps in its lobby properties for a password: a hash salted with the room name, never the plain text.
    /// </summary>
    public static string HashPassword(string roomName, string password)
    {
        using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
        {
            // SHA-256 gives 32 bytes. BitConverter writes them as uppercase hex pairs joined by
            // dashes, and removing the dashes leaves 64 characters. For example, room "Den" with
            // password "x" hashes the string "Denx".
            return System.BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(roomName + password))).Replace("-", string.Empty);
        }
    }

    public void CreateRoom()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        EventManager.TriggerEvent(MatchmakingEventTypes.ROOM_CREATION_STATUS, true);
    }

    public void JoinRandomRoom()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        EventManager.TriggerEvent(MatchmakingEventTypes.JOIN_RANDOM_STATUS, true);
    }

    public void RefreshServerList()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        EventManager.TriggerEvent(MatchmakingEventTypes.REFRESH_SERVER_LIST);
    }

    public void GoToMainMenu()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        LoadingController.LoadScene(LoadingController.Scenes.MAIN_MENU);
    }

    public override void OnJoinedRoom()
    {
        // The room panel is opened here only when joiningRoomPanel is not active.
        if (!joiningRoomPanel.activeSelf)
        {
            base.OnJoinedRoom();
            EventManager.TriggerEvent(MatchmakingEventTypes.ROOM_STATUS, true);
        }
    }
}
