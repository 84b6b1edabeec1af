/*
 * Runs the "join a random game" panel: enabling it disables its buttons, starts a countdown and
 * asks Photon for a random room. The search then ends one of three ways, and both failure paths
 * leave the panel in the same state. A successful join closes this panel and opens the room panel
 * through matchmaking events. A failed join, or the countdown reaching zero, re-enables the
 * buttons and shows "No games are found". The countdown fields are shared by Update, StartSearch
 * and the Photon callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoinRandomRoomSystem : Photon.PunBehaviour
{
    [Header("Visual Elements")]
    public Text statusMessage;
    public Button createRoomButton;
    public Button cancelRandomJoinButton;
    
    /// <summary>
    /// True only while a search is pending; Update ignores the timer otherwise.
    /// </summary>
    private bool countingDown;

    [Header("When should the search time out")]
    public float timeOut = 10.0f;
    private float timeLeft;

    private void OnEnable()
    {
        StartSearch();
    }

    /// <summary>
    /// Resets the timer so a disabled panel keeps no leftover countdown. StartSearch resets it
    /// again on the next enable.
    /// </summary>
    private void OnDisable()
    {
        countingDown = false;
        timeLeft = timeOut;
    }

    void Update()
    {
        if (countingDown)
        {
            timeLeft -= Time.deltaTime;
            // The seconds shown are rounded, so with timeOut 10 and 2.6 s elapsed, timeLeft is 7.4
            // and the text ends in "7".
            statusMessage.text = "Looking for a game to join. " + Mathf.Round(timeLeft);

            if (timeLeft <= 0.0f)
            {
                countingDown = false;
                createRoomButton.interactable = true;
                cancelRandomJoinButton.interactable = true;
                statusMessage.text = "No games are found";
            }
        }
    }

    private void StartSearch()
    {
        // Both buttons stay locked until the search ends, either by timeout or by
        // OnPhotonRandomJoinFailed.
        createRoomButton.interactable = false;
        cancelRandomJoinButton.interactable = false;

        statusMessage.text = "Looking for a game to join";
        timeLeft = timeOut;
        countingDown = true;

        // Only rooms whose lobby "password" property equals the empty string match, which keeps
        // password rooms out of random joins. The second argument asks for rooms with a maximum of
        // 2 players.
        ExitGames.Client.Photon.Hashtable join = new ExitGames.Client.Photon.Hashtable() { { "password", string.Empty } };
        PhotonNetwork.JoinRandomRoom(join, (byte)2);
    }

    public void ClosePanel()
    {
        EventManager.TriggerEvent(MatchmakingEventTypes.JOIN_RANDOM_STATUS, false);
    }

    public void CreateRoom()
    {
        EventManager.TriggerEvent(MatchmakingEventTypes.JOIN_RANDOM_STATUS, false);
        EventManager.TriggerEvent(MatchmakingEventTypes.ROOM_CREATION_STATUS, true);
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        EventManager.TriggerEvent(MatchmakingEventTypes.JOIN_RANDOM_STATUS, false);
        EventManager.TriggerEvent(MatchmakingEventTypes.ROOM_STATUS, true);
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        base.OnPhotonRandomJoinFailed(codeAndMsg);
        createRoomButton.interactable = true;
        cancelRandomJoinButton.interactable = true;
        statusMessage.text = "No games are found";
        timeLeft = timeOut;
        countingDown = false;
    }
}
