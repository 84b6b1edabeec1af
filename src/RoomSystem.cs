/*
 * Runs the in-room waiting panel of a two-player Photon room: it shows names, tracks ready states,
 * runs a start countdown and launches the game. Each ReadyPressed counts locally and sends an RPC
 * that counts on the other client, so both reach two readies and start their own countdown. When
 * it ends, only the master sends LaunchGame to everyone. Joins and leaves reset the count and
 * toggles, and the master's kick button sends KickPlayer, which on the receiver shows a message
 * and switches matchmaking panels through EventManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RoomSystem : Photon.PunBehaviour
{
    [Header("Text Elements On Panel")]
    public Text roomName;
    public Text roomStatus;
    public Text playerOne;
    public Text playerTwo;

    [Header("Background image that has to be added")]
    public Image imageWhenOtherPlayerJoins;


    [Header("Player ready Toggles")]
    public Toggle playerOneReady;
    public Toggle playerTwoReady;


    [Header("Kick Player Button")]
    public GameObject kickPlayer;
    public GameObject leaveRoomButton;
    public GameObject readyButton;

    /// <summary>
    /// Ready presses seen by this client, its own and its partner's; reset to 0 once it reaches 2.
    /// </summary>
    private int numberOfPlayersReady;
    private bool countingDown;
    private float timeLeft;

    [Header("Time based")]
    public float countdownTime = 10;

    private void OnEnable()
    {
        // Prefers a "CustomRoomName" room property when one is set, otherwise the Photon room
        // name.
        if (PhotonNetwork.room.customProperties["CustomRoomName"] != null)
        {
            roomName.text = "Room: " + PhotonNetwork.room.customProperties["CustomRoomName"];
        }
        else
        {
            roomName.text = "Room: " + PhotonNetwork.room.name;
        }

        roomStatus.text = "Waiting for other player";
        playerOne.text = "You: " + PhotonNetwork.playerName;
        playerTwo.text = "Partner: ";
        imageWhenOtherPlayerJoins.enabled = false;
        countingDown = false;

        kickPlayer.SetActive(false);

        playerOneReady.isOn = false;
        playerTwoReady.isOn = false;
        numberOfPlayersReady = 0;

        readyButton.GetComponent<Button>().interactable = true;

        // A client that is not master joined a room the master already holds, so otherPlayers[0]
        // is its partner.
        if (!PhotonNetwork.isMasterClient)
        {
            playerTwo.text = "Partner: " + PhotonNetwork.otherPlayers[0].name;
            roomStatus.text = "Waiting for all players to be ready";
            imageWhenOtherPlayerJoins.enabled = true;
        }
    }

    private void Update()
    {
        if (countingDown)
        {
            timeLeft -= Time.deltaTime;
            // Shows whole seconds left: 9.4 seconds displays as 9.
            roomStatus.text = "Game starting in: " + Mathf.Floor(timeLeft);
            if (timeLeft <= 0)
            {
                roomStatus.text = "0";
                roomStatus.text = "Attempting To Start Game";
                countingDown = false;
                // Both clients count down, but only the master sends LaunchGame; PhotonTargets.All
                // makes it run on the master too.
                if (PhotonNetwork.isMasterClient)
                {
                    photonView.RPC("LaunchGame", PhotonTargets.All);
                }
            }
        }
    }

    #region callbacks

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        base.OnPhotonPlayerConnected(newPlayer);
        roomStatus.text = "Waiting for all players to be ready";
        playerTwo.text = "Partner: " + newPlayer.name;
        kickPlayer.SetActive(true);
        imageWhenOtherPlayerJoins.enabled = true;

        // A new partner means earlier ready presses no longer count.
        numberOfPlayersReady = 0;

        readyButton.GetComponent<Button>().interactable = true;
        playerOneReady.isOn = false;
        playerTwoReady.isOn = false;
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        base.OnPhotonPlayerDisconnected(otherPlayer);

        playerTwo.text = "Partner: ";
        roomStatus.text = "Waiting for other player";
        // Stops a running countdown so the launch cannot follow a departure.
        countingDown = false;
        imageWhenOtherPlayerJoins.enabled = false;

        kickPlayer.SetActive(false);

        numberOfPlayersReady = 0;
        readyButton.GetComponent<Button>().interactable = true;
        playerOneReady.isOn = false;
        playerTwoReady.isOn = false;
    }

    #endregion

    #region RPC calls


    [PunRPC]
    public void SyncReadyStateClient()
    {
        // Called by the partner's ready press and shown on the partner toggle; reaching 2 starts
        // the countdown and resets the counter.
        numberOfPlayersReady++;
        if (numberOfPlayersReady == 2)
        {
            countingDown = true;
            numberOfPlayersReady = 0;
            timeLeft = countdownTime;
        }
        playerTwoReady.isOn = true;
    }

    [PunRPC]
    public void SyncReadyStateMaster()
    {
        // Same handling as SyncReadyStateClient, for the master's press.
        numberOfPlayersReady++;
        if (numberOfPlayersReady == 2)
        {
            countingDown = true;
            numberOfPlayersReady = 0;
            timeLeft = countdownTime;
        }
        playerTwoReady.isOn = true;
    }

    [PunRPC]
    public void LaunchGame()
    {
        // Runs on every client, the sending master included.
        EventManager.TriggerEvent("lobby_StartingGame");

        if (PhotonNetwork.isMasterClient)
        {
            // Closes and hides the room so nobody else can join or list it once the game starts.
            PhotonNetwork.room.open = false;
            PhotonNetwork.room.visible = false;
        }

        // Voice is disconnected before the game scene loads.
        PhotonVoiceNetwork.Disconnect();
        LoadingController.LoadSceneWithPhoton(LoadingController.Scenes.GAME_SCENE);
    }

    [PunRPC]
    public void KickPlayer()
    {
        MessageModel.instance.SetButtonState(true);
        MessageModel.instance.SetCurrentMessage("You have been kicked by the host");
        EventManager.TriggerEvent("matchmakingLobbyStatus", true);
        EventManager.TriggerEvent("matchmakingMessageStatus", true);
        EventManager.TriggerEvent("matchmakingRoomStatus", false);
    }


    #endregion

    public void ReadyPressed()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        // Disabling the button keeps a second press from counting twice, and selection moves to
        // the leave button since the ready button is no longer usable.
        readyButton.GetComponent<Button>().interactable = false;
        GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(leaveRoomButton);
        if (!PhotonNetwork.isMasterClient)
        {
            // Both branches differ only in the RPC name; each counts the local press and notifies
            // the partner.
            photonView.RPC("SyncReadyStateClient", PhotonTargets.Others);
            playerOneReady.isOn = true;
            // Example: the partner already pressed, so the count is 1; this press makes 2 and
            // starts the countdown here, while the RPC brings the partner's count to 2 as well.
            numberOfPlayersReady++;
            if (numberOfPlayersReady == 2)
            {
                countingDown = true;
                numberOfPlayersReady = 0;
                timeLeft = countdownTime;
            }
        }
        else
        {
            photonView.RPC("SyncReadyStateMaster", PhotonTargets.Others);
            playerOneReady.isOn = true;
            numberOfPlayersReady++;
            if (numberOfPlayersReady == 2)
            {
                countingDown = true;
                numberOfPlayersReady = 0;
                timeLeft = countdownTime;
            }
        }
    }

    public void KickPlayerButton()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        // Sent to the other player only; the host's own panel is unaffected.
        photonView.RPC("KickPlayer", PhotonTargets.Others);
    }


    public void LeaveRoom()
    {
        // Voice is dropped and the room panel is hidden through the matchmakingRoomStatus event.
        PhotonVoiceNetwork.Disconnect();
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        EventManager.TriggerEvent("matchmakingRoomStatus", false);
    }
}
