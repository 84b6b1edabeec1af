/*
 * Places each player at the spawn point for the last reached checkpoint and creates their
 * networked avatar. VR objects start in the intro video room. When all players are ready, the
 * player's spawn is chosen by role, stored in Photon custom properties and read back to
 * instantiate the avatar. The master also requests puzzle solutions and opens the checkpoint's
 * doors on all clients. Afterwards the video or the game start is triggered, and game start moves
 * the VR objects to the spawn.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class SpawnController : Photon.PunBehaviour {

    [Header("Spawnpoints through out the game")]
    public SpawnPointModel[] spawnPoints;

    [Header("Doors to Open and Solutions for the checkpoint")]
    public CheckpointModel[] checkpointModel;

    [Header("The player will first be spawned at this location until the intro video is done.")]
    public Transform viveIntroVideoRoom;

    [Header("Mesh Areas to enable on Start up")]
    public DynamicMeshArea[] meshAreas;

    public WalkieTalkie[] walkieTalkies;

    public GameObject[] vrPlayerTeleportables;

    /// <summary>
    /// Cleared when resuming from a checkpoint above 1, so the intro video only plays from the
    /// first checkpoint.
    /// </summary>
    public bool playVideoOnSpawn;

    private GameObject vrPlayerParent;
    private GameObject player;
    private GameOverModel gameOverModel;
    private PlayerInfoModel playerModel;

    private System.Collections.Generic.Dictionary<PhotonPlayer, SpawnPointView> playerSpawnPoints;

    /// <summary>
    /// Set in InstantiatePlayer: index 0 is the position and index 1 the Euler rotation.
    /// </summary>
    private Vector3[] playerSpawnPoint;

    WalkieTalkie myTalkie;
    VRTK.VRTK_InteractGrab leftGrab;


    void Start()
    {
        EventManager.StartListening(GameEventTypes.ALL_PLAYERS_READY, StartSpawning);
        EventManager.StartListening(GameEventTypes.GAME_STARTED, OnGameStarted);

        gameOverModel = ModelManager.instance.GetModel("GameOverState") as GameOverModel;
        playerModel = ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel;
        SetVRPos();
    }

    void SetVRPos()
    {
        foreach (GameObject go in vrPlayerTeleportables)
        {
            go.transform.SetPositionAndRotation(viveIntroVideoRoom.position, Quaternion.Euler(viveIntroVideoRoom.eulerAngles));
        }
    }
    void OnDestroy()
    {
        EventManager.StopListening(GameEventTypes.ALL_PLAYERS_READY, StartSpawning);
        EventManager.StopListening(GameEventTypes.GAME_STARTED, OnGameStarted);
    }

    void OnGameStarted(object[] arg0)
    {
        foreach (GameObject go in vrPlayerTeleportables)
        {
            // playerSpawnPoint is only set by InstantiatePlayer, so this handler depends on
            // spawning having run first.
            go.transform.SetPositionAndRotation(playerSpawnPoint[0], Quaternion.Euler(playerSpawnPoint[1]));
        }
    }

    void StartSpawning(object[] arg0)
    {
        //We first need to enable all the level meshes so that all the mesh filters can detect the eachothers mesh areas
        EnableMeshAreas();
        
        //We then set the spawn positions based on the role 
        SetSpawnPositions();

        //We now we know our roll all the mesh filters can be initialized for their designated mesh area
        //We instantiate the player and initialize all the scripts
        InstantiatePlayer();
    }

    private void SetSpawnPositions()
    {
        SpawnPointModel spawnPointGroup;

        // Checkpoints are 1-based and select spawnPoints[checkpointIndex - 1], so checkpoint 3
        // uses spawnPoints[2]; 0 or a value above spawnPoints.Length is out of range.
        int checkpointIndex = gameOverModel.GetLastReachedCheckpoint();

        //Find the current checkpoint spawnpoint model
        spawnPointGroup = spawnPoints[checkpointIndex - 1];

        //If we are starting from a checkpoint the intro video is skipped
        if (checkpointIndex > 1)
        {
            playVideoOnSpawn = false;
            EventManager.TriggerEvent(GameEventTypes.STARTING_FROM_CHECKPOINT);
            
        }



        if (PhotonNetwork.isMasterClient)
        {
            // Only the master requests solutions, once for each puzzle type of every entry whose
            // checkpoint matches; the CHECKPOINTS enum is compared by its int value.
            for (int i = 0; i < checkpointModel.Length; i++)
            {
                if ((int)checkpointModel[i].checkpoint == checkpointIndex)
                {
                    foreach (PuzzleTypes puzzleType in checkpointModel[i].puzzlesThatNeedSolution)
                    {
                        EventManager.TriggerEvent(GameEventTypes.CALCULATE_PUZZLE_SOLUTION, puzzleType);
                    }
                }
            }
        }
        
        if (PhotonNetwork.isMasterClient)
        { 
            // Sent by the master alone to all clients, itself included, so every client opens the
            // same doors.
            photonView.RPC("OpenDoorsAtCheckpoint", PhotonTargets.All, checkpointIndex);
        }




        playerSpawnPoints = new System.Collections.Generic.Dictionary<PhotonPlayer, SpawnPointView>();
        
        SpawnPointView mySpawnPoint;
        // Expects exactly two spawn points per group: the first is used if its role matches this
        // player's role, otherwise the second.
        if ((int)spawnPointGroup.spawnPoints[0].playerRole == playerModel.GetUserRole())
        {
            mySpawnPoint = spawnPointGroup.spawnPoints[0];
        }
        else
        {
            mySpawnPoint = spawnPointGroup.spawnPoints[1];
        }

        EventManager.TriggerEvent("DYNAMIC_MESH_FILTER_TOGGLE_MESH_AREAS", mySpawnPoint.enabledMeshAreas, 0f);

        playerSpawnPoints.Add(PhotonNetwork.player, mySpawnPoint);

        PhotonPlayer myPhotonPlayer = PhotonNetwork.player;

        // The spawn is stored as a two-element array under the key "arr"; InstantiatePlayer reads
        // the same key and order back.
        ExitGames.Client.Photon.Hashtable playerCustomProperties = new ExitGames.Client.Photon.Hashtable()
        {
            {"arr", new Vector3[]{mySpawnPoint.transform.position, mySpawnPoint.transform.eulerAngles}}
        };


        myPhotonPlayer.SetCustomProperties(playerCustomProperties);

    }

    [PunRPC]
    void OpenDoorsAtCheckpoint(int checkpointIndex)
    {
        // The int from the RPC is cast back to the CHECKPOINTS enum to compare it with each entry.
        SpawnPointView.CHECKPOINTS currentCheckpoint = (SpawnPointView.CHECKPOINTS)checkpointIndex;

        //Loop through all the checkpoints
        for (int i = 0; i < checkpointModel.Length; i++)
        {
            //Find the current checkpoint in the checkpoint arrray
            if (checkpointModel[i].checkpoint == currentCheckpoint)
            {
                //Loop through all the Doorviews and make sure they are open 
                foreach (DoorView doorToOpen in checkpointModel[i].doorsToOpen)
                {
                    // Null entries in doorsToOpen are logged and skipped.
                    if (doorToOpen != null)
                    {
                        EventManager.TriggerEvent("INTERACTION_DOOR_UNLOCK", doorToOpen.photonView.viewID, true);
                    }
                    else
                    {
                        Debug.Log("[PlayerSpawningController]: Invalid DoorView");
                    }
                    
                }
            }
        }
        
    }

    void InstantiatePlayer()
    {
        playerSpawnPoint = (Vector3[])PhotonNetwork.player.customProperties["arr"];

        // Instantiated over the network in group 0; the controller and left-hand components are
        // enabled on the returned instance.
        player = PhotonNetwork.Instantiate("VrPlayer", playerSpawnPoint[0], Quaternion.Euler(playerSpawnPoint[1]), 0);
        player.GetComponent<PlayerController>().enabled = true;
        player.GetComponentInChildren<PlayerLeftHand>().enabled = true;

        EventManager.TriggerEvent(GameEventTypes.PLAYERS_SPAWNED, player);

        Debug.Log("[PlayerSpawningController]: Player has been succesfully initialized");

        PhotonVoiceCreator.instance.InitializeVoice();

        // When resuming from a later checkpoint, the player's walkie-talkie is forced into the
        // left hand: the master gets the first one and the other client the second.
        if (gameOverModel.GetLastReachedCheckpoint() > 1)
        {
            myTalkie = walkieTalkies[PhotonNetwork.isMasterClient ? 0 : 1];
            leftGrab = GameObject.Find("LeftController").GetComponent<VRTK.VRTK_InteractGrab>();
            // Repeats every 0.1 seconds, starting at once, until the left controller is holding
            // something.
            InvokeRepeating("GrabWalkieTalkieAttempt", 0f, 0.1f);
        }

        CheckForVideo();
    }

    void GrabWalkieTalkieAttempt()
    {
        // CancelInvoke only stops later calls; the rest of this call still runs.
        if (leftGrab.GetGrabbedObject() != null)
        {
            CancelInvoke("GrabWalkieTalkieAttempt");
        }

        // The talkie is moved to the hand before each attempt so AttemptGrab can reach it.
        myTalkie.transform.position = leftGrab.transform.position;

        leftGrab.AttemptGrab();
    }

    void CheckForVideo()
    {
        // Exactly one of PLAY_VIDEO or GAME_STARTED is raised here.
        if (playVideoOnSpawn)
        {
            EventManager.TriggerEvent(GameEventTypes.PLAY_VIDEO); 
        }
        else
        {
            EventManager.TriggerEvent(GameEventTypes.GAME_STARTED);
        }
    }

    private void EnableMeshAreas()
    {
        EventManager.TriggerEvent("DYNAMIC_MESH_FILTER_TOGGLE_MESH_AREAS", meshAreas, 0f);
    }

    

}
