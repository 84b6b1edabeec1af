/*
 * Switches between the matchmaking panels in the lobby scene. Other scripts fire a status event
 * for each panel, carrying a bool as the first payload element. True shows the panel, makes it the
 * current panel and gives its first button gamepad focus. False hides it. The first button of the
 * most recently shown panel is remembered, so that enabling a gamepad can restore focus.
 * CloseCurrentPanel hides whichever panel is current and returns to the lobby. Closing the room
 * panel also leaves the Photon room.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MatchmakingController : MonoBehaviour
{
    [Header("Responsable for full screenflow")]
    [Header("Matchmaking Panels")]
    [Space(10f)]
    public GameObject lobbyPanel;
    public GameObject roomPanel;
    public GameObject createRoomPanel;
    public GameObject joinRandomPanel;
    public GameObject inputPasswordPanel;
    public GameObject messagePanel;

    [Header("First Selected buttons when Panel is opened")]
    public GameObject lobbyFirstSelected;
    public GameObject roomFirstSelected;
    public GameObject createRoomFirstSelected;
    public GameObject joinRandomFirstSelected;
    public GameObject inputPasswordFirstSelected;
    public GameObject messageFirstSelected;

    /// <summary>
    /// The panel that CloseCurrentPanel will hide. The message panel never becomes current, so it
    /// overlays the current panel instead of replacing it.
    /// </summary>
    private GameObject currentPanel;
    private EventSystem eventSystem;
    /// <summary>
    /// Re-selected when a gamepad is enabled, so focus returns to the last opened panel rather than
    /// to a hidden button.
    /// </summary>
    private GameObject currentFirstSelected;

    void Start()
    {
        // Only the lobby starts visible, which keeps currentPanel consistent with what is on
        // screen.
        lobbyPanel.SetActive(true);
        roomPanel.SetActive(false);
        createRoomPanel.SetActive(false);
        joinRandomPanel.SetActive(false);
        inputPasswordPanel.SetActive(false);
        messagePanel.SetActive(false);

        currentPanel = lobbyPanel;
        currentFirstSelected = lobbyFirstSelected;

        EventManager.StartListening(MatchmakingEventTypes.LOBBY_STATUS, LobbyStatus);
        EventManager.StartListening(MatchmakingEventTypes.ROOM_STATUS, RoomStatus);
        EventManager.StartListening(MatchmakingEventTypes.ROOM_CREATION_STATUS, RoomCreationStatus);
        EventManager.StartListening(MatchmakingEventTypes.INPUT_PASSWORD_STATUS, InputPasswordStatus);
        EventManager.StartListening(MatchmakingEventTypes.MESSAGE_STATUS, MessageStatus);
        EventManager.StartListening(MatchmakingEventTypes.JOIN_RANDOM_STATUS, JoinRandomStatus);

        EventManager.StartListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);

        // Found after the listeners are registered, so a status event that arrives before this
        // line runs would reach a null eventSystem.
        eventSystem = FindObjectOfType<EventSystem>();
    }

    private void OnDestroy()
    {
        EventManager.StopListening(MatchmakingEventTypes.LOBBY_STATUS, LobbyStatus);
        EventManager.StopListening(MatchmakingEventTypes.ROOM_STATUS, RoomStatus);
        EventManager.StopListening(MatchmakingEventTypes.ROOM_CREATION_STATUS, RoomCreationStatus);
        EventManager.StopListening(MatchmakingEventTypes.INPUT_PASSWORD_STATUS, InputPasswordStatus);
        EventManager.StopListening(MatchmakingEventTypes.MESSAGE_STATUS, MessageStatus);
        EventManager.StopListening(MatchmakingEventTypes.JOIN_RANDOM_STATUS, JoinRandomStatus);

        EventManager.StopListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    private void OnGamepadEnabled(object[] arg0)
    {
        eventSystem.SetSelectedGameObject(currentFirstSelected);
    }

    void LobbyStatus(object[] value)
    {
        // Hiding the lobby leaves currentPanel unchanged. Only showing it updates the tracking
        // state.
        lobbyPanel.SetActive((bool)value[0]);
        if((bool)value[0])
        {
            currentPanel = lobbyPanel;
            eventSystem.SetSelectedGameObject(lobbyFirstSelected);
            currentFirstSelected = lobbyFirstSelected;
        }
    }

    void RoomStatus(object[] value)
    {
        roomPanel.SetActive((bool)value[0]);
        if ((bool)value[0])
        {
            currentPanel = roomPanel;
            // The room panel replaces the lobby rather than overlaying it.
            lobbyPanel.SetActive(false);
            eventSystem.SetSelectedGameObject(roomFirstSelected);
            currentFirstSelected = roomFirstSelected;
        }
        if(!(bool)value[0])
        {
            // Hiding the room panel means leaving the game. CloseCurrentPanel then deactivates the
            // current panel (roomPanel if it was current) and brings the lobby back.
            PhotonNetwork.LeaveRoom();

            CloseCurrentPanel();
        }
    }

    void RoomCreationStatus(object[] value)
    {
        createRoomPanel.SetActive((bool)value[0]);
        if ((bool)value[0])
        {
            currentPanel = createRoomPanel;
            eventSystem.SetSelectedGameObject(createRoomFirstSelected);
            currentFirstSelected = createRoomFirstSelected;
        }
    }

    void InputPasswordStatus(object[] value)
    {
        inputPasswordPanel.SetActive((bool)value[0]);
        if ((bool)value[0])
        {
            currentPanel = inputPasswordPanel;
            eventSystem.SetSelectedGameObject(inputPasswordFirstSelected);
            currentFirstSelected = inputPasswordFirstSelected;
        }
    }

    void MessageStatus(object[] value)
    {
        messagePanel.SetActive((bool)value[0]);
        if ((bool)value[0])
        {
            // currentPanel stays on the panel underneath, so closing the message does not lose
            // track of it.
            eventSystem.SetSelectedGameObject(messageFirstSelected);
            currentFirstSelected = messageFirstSelected;
        }
    }

    void JoinRandomStatus(object[] value)
    {
        joinRandomPanel.SetActive((bool)value[0]);
        if ((bool)value[0])
        {
            currentPanel = joinRandomPanel;
            eventSystem.SetSelectedGameObject(joinRandomFirstSelected);
            currentFirstSelected = joinRandomFirstSelected;
        }
    }

    /// <summary>
    /// Any visible panel can end here, and the lobby is always what remains shown and focused.
    /// </summary>
    public void CloseCurrentPanel()
    {
        currentPanel.SetActive(false);
        currentPanel = lobbyPanel;
        lobbyPanel.SetActive(true);
        eventSystem.SetSelectedGameObject(lobbyFirstSelected);
        currentFirstSelected = lobbyFirstSelected;
    }
}
