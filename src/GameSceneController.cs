/*
 * Coordinates the two networked players in the game scene. Each side resends an RPC every second
 * until the other acknowledges it. Once both ready flags are set, FixedUpdate raises the
 * all-players-ready event a single time. It also relays puzzle events and unlocks the perfect-play
 * achievement on all clients. Game over goes through an RPC that saves the outcome on each client
 * before loading the game-over scene. Losing the server or the partner returns to the menu after a
 * notice.
 */
using UnityEngine;
using Photon;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(PhotonView))]
public class GameSceneController : PunBehaviour
{
    public GameObject waitingForPlayerText;
    public GameObject vrRoom;

    /// <summary>
    /// Latch that keeps ALL_PLAYERS_READY from being raised more than once per scene instance.
    /// </summary>
    private bool playersReady;
    /// <summary>
    /// The master sets this for itself in Start; the client sets it when the master's ready RPC
    /// arrives.
    /// </summary>
    private bool masterReady;
    /// <summary>
    /// The client sets this for itself in Start; the master sets it when the client's ready RPC
    /// arrives.
    /// </summary>
    private bool clientReady;
    private bool gameStarted;

    private int currentPuzzleIndex;

    private GameOverModel gameModel;

    bool perfectPlay;
    
    void Start()
    {
        EventManager.StartListening(GameEventTypes.GAME_STARTED, StartGame);
        EventManager.StartListening("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", PuzzleStarted);
        EventManager.StartListening("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PuzzleEnded);
        EventManager.StartListening(GameEventTypes.EXIT_GAME, ExitGame);
        EventManager.StartListening(GameEventTypes.GAME_OVER, GoToGameOver);
        EventManager.StartListening(GameEventTypes.ALL_PLAYERS_READY, OnPlayersReady);
        EventManager.StartListening("PUZZLE_EVENT_PUZZLE_PERFECT_PLAY_STATUS", CheckPerfectPlay);

        gameModel = ModelManager.instance.GetModel("GameOverState") as GameOverModel;

        if (PhotonNetwork.isMasterClient)
        {
            // Runs immediately and then every second, until the client's
            // ClientReceivedReadyMessage cancels it.
            InvokeRepeating("SendClientReadyState", 0, 1);
            masterReady = true;
        }
        else
        {
            InvokeRepeating("SendMasterReadyState", 0, 1);
            clientReady = true;
        }
    }

    void OnDestroy()
    {
        EventManager.StopListening(GameEventTypes.GAME_STARTED, StartGame);
        EventManager.StopListening("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", PuzzleStarted);
        EventManager.StopListening("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PuzzleEnded);
        EventManager.StopListening(GameEventTypes.EXIT_GAME, ExitGame);
        EventManager.StopListening(GameEventTypes.GAME_OVER, GoToGameOver);
        EventManager.StopListening(GameEventTypes.ALL_PLAYERS_READY, OnPlayersReady);
        EventManager.StopListening("PUZZLE_EVENT_PUZZLE_PERFECT_PLAY_STATUS", CheckPerfectPlay);
    }

    void CheckPerfectPlay(object[] status)
    {
        // status[0] is the perfect-play flag and status[1] marks the final puzzle; both must be
        // boxed bools, or the casts throw.
        perfectPlay = (bool)status[0];
        bool finalpuzzle = (bool)status[1];

        if(finalpuzzle && perfectPlay)
        {
            // Sent to all, including this client, so every player raises the achievement event.
            photonView.RPC("PerfectPlayUnlocked", PhotonTargets.All);
        }

    }

    [PunRPC]
    void PerfectPlayUnlocked()
    {
        EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "PERFECT_PLAYTHROUGH");
    }

    void FixedUpdate()
    {
        if (!playersReady)
        {
            // Checked each physics step; the latch makes the event fire on the first step where
            // both flags are true.
            if(masterReady && clientReady)
            {
                playersReady = true;
                EventManager.TriggerEvent(GameEventTypes.ALL_PLAYERS_READY);
            }
        }
    }

    void StartGame(object[] arg0)
    {
        Debug.Log("[GameSceneController]: Game Started");

        // Player controls and the first track start half a second after the start event, while the
        // waiting room is destroyed at once.
        Invoke("StartGameDelayed", 0.5f);
        Destroy(vrRoom);
    }

    private void StartGameDelayed()
    {
        EventManager.TriggerEvent("soundPlayFirstRoamingTrack");
        EventManager.TriggerEvent("playerTogglePlayerControls", true);
    }

    void SendClientReadyState()
    {
        photonView.RPC("SendReadyStatusToClient", PhotonTargets.Others);
    }

    void SendMasterReadyState()
    {
        photonView.RPC("SendReadyStatusToMaster", PhotonTargets.MasterClient);
    }

    [PunRPC]
    void SendReadyStatusToClient()
    {
        // Runs on the client: it records that the master is ready and acknowledges, so the master
        // stops resending.
        masterReady = true;
        photonView.RPC("ClientReceivedReadyMessage", PhotonTargets.MasterClient);
    }

    [PunRPC]
    void SendReadyStatusToMaster()
    {
        // Runs on the master: it records that the client is ready and acknowledges, so the client
        // stops resending.
        clientReady = true;
        photonView.RPC("MasterReceivedReadyMessage", PhotonTargets.Others);
    }

    [PunRPC]
    void ClientReceivedReadyMessage()
    {
        CancelInvoke("SendClientReadyState");
    }

    [PunRPC]
    void MasterReceivedReadyMessage()
    {
        CancelInvoke("SendMasterReadyState");
    }

    public void PuzzleStarted(object[] puzzle)
    {
        // puzzle[0] must be a boxed int index; it is stored and re-raised as the new-puzzle event.
        currentPuzzleIndex = (int)puzzle[0];
        EventManager.TriggerEvent("PUZZLE_EVENT_NEW_PUZZLE_STARTED", currentPuzzleIndex);
    }

    void PuzzleEnded(object[] puzzle)
    {
        EventManager.TriggerEvent("PUZZLE_EVENT_PUZZLE_HAS_ENDED", (int)puzzle[0]);
    }

    public override void OnDisconnectedFromPhoton()
    {
        base.OnDisconnectedFromPhoton();
        EventManager.TriggerEvent("NOTIFICATION_DISPLAY_TEXT", "Disconnected from server, returning to menu");
        // The notification stays up for three seconds before WaitForExit leaves the game.
        Invoke("WaitForExit", 3);
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        base.OnPhotonPlayerDisconnected(otherPlayer);
        EventManager.TriggerEvent("NOTIFICATION_DISPLAY_TEXT", "Your partner left, returning to menu");
        Invoke("WaitForExit", 3);
    }

    void WaitForExit()
    {
        // ExitGame ignores its argument, so passing null is fine.
        ExitGame(null);
    }

    void GoToGameOver(object[] state)
    {
        // state[0] is the win flag; the RPC to all makes every client save it and load the
        // game-over scene.
        photonView.RPC("GameOverRPC", PhotonTargets.All, (bool)state[0]);
    }

    [PunRPC]
    void GameOverRPC(bool state)
    {
        // The win state is saved before the scene load, so the game-over scene can read it from
        // the shared model.
        gameModel.SetWinState(state);
        ModelManager.instance.SaveData();
        LoadingController.LoadScene(LoadingController.Scenes.GAME_OVER);
    }

    void ExitGame(object[] arg0)
    {
        PhotonVoiceNetwork.Disconnect();
        PhotonNetwork.LeaveRoom();
        LoadingController.LoadScene(LoadingController.Scenes.MAIN_MENU);
    }

    void OnPlayersReady(object[] arg0)
    {
        Destroy(waitingForPlayerText);
    }
}
