using UnityEngine;
using Photon;
using VRTK;

/// <summary>
/// Editor-only harness that stands in for the normal spawn flow so one puzzle room can be played
/// alone, with or without a Photon connection.
/// </summary>
public class SinglePlayerUtil : PunBehaviour
{
    /*
   - Will be used to test a single room puzzle
   - When script is run in the Editor, it will connect to the Photon servers, create a room and automatically
   spawn the player
     */

    [Header("Drag this prefab to the game scene and hit play")]
    public GameObject playerPosition;
    GameObject vrPlayerParent;
    public GameObject vrPlayerTeleportable;

    string roomName;

    public bool connectToPhoton = true;

    void Awake()
    {
        // The player prefab brings its own camera, so any scene camera is removed first to avoid
        // two cameras rendering.
        Camera currentCam = FindObjectOfType<Camera>();

        if (currentCam != null)
        {
            Destroy(currentCam.gameObject);
        }

        // The regular spawn controller is disabled so it does not spawn a second player alongside
        // the one spawned here.
        SpawnController spawnController = FindObjectOfType<SpawnController>();

        if (spawnController != null)
        {
            spawnController.enabled = false;
        }
    }

    // Use this for initialization
    void Start ()
    {
        // A random name up to 99998 keeps separate test sessions from landing in the same room; a
        // collision is still possible.
        roomName = Random.Range(0, 99999).ToString();

        if (connectToPhoton)
        {
            // Joining the lobby is what triggers OnJoinedLobby, which in turn joins or creates the
            // room.
            PhotonNetwork.autoJoinLobby = true;

            if (!PhotonNetwork.connected)
            {
                PhotonNetwork.ConnectUsingSettings("SinglePlayerUtil");
            }
        }
        else
        {
            // Offline mode spawns the prefab straight from Resources, with no room needed.
            SpawnPlayer(false);
        }
    }

    private void OnGUI()
    {
        if (connectToPhoton)
        {
            GUILayout.Label(PhotonNetwork.connectionStateDetailed.ToString());
        }
    }

    public override void OnJoinedLobby()
    {
        // The room is hidden so matchmaking never places real players into a test session.
        PhotonNetwork.JoinOrCreateRoom(roomName, new RoomOptions { IsVisible = false }, null);
    }

    /// <summary>
    /// If joining fails, creating a room under the same name is tried as a fallback.
    /// </summary>
    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        PhotonNetwork.CreateRoom(roomName, new RoomOptions { IsVisible = false }, null);
    }

    public override void OnJoinedRoom()
    {        
        SpawnPlayer(true);
    }

    void SpawnPlayer(bool usePhoton)
    {
        GameObject spawnedPlayer;

        if (usePhoton)
        {
            // Photon
            spawnedPlayer = PhotonNetwork.Instantiate("VrPlayer", Vector3.zero, Quaternion.identity, 0);
        }
        else
        {
            // Unity
            spawnedPlayer = Instantiate<GameObject>((GameObject)Resources.Load("VrPlayer"), Vector3.zero, Quaternion.identity);
        }

        // Parent the VR player to the default VR body collider container
        vrPlayerParent = GameObject.Find("[VRTK][AUTOGEN][BodyColliderContainer]");

        // Throws if the VRTK body collider container has not been generated yet, so VRTK must have
        // set up before spawning.
        Debug.Log("Parenting player to : " + vrPlayerParent.name);
        // World position is kept while parenting; the local position is zeroed right after to line
        // up with the container.
        spawnedPlayer.transform.SetParent(vrPlayerParent.transform, true);

        // Reset the local position to make sure its aligned with the container
        spawnedPlayer.transform.localPosition = Vector3.zero;

        // Position the VrPlayerTeleportable on each scene at specific position
        vrPlayerTeleportable.transform.SetPositionAndRotation(playerPosition.transform.position, Quaternion.Euler(playerPosition.transform.eulerAngles));
        // Turn the controller on
        spawnedPlayer.GetComponent<PlayerController>().enabled = true;

        // Only the first PlayerLeftHand found among the children is enabled.
        spawnedPlayer.GetComponentInChildren<PlayerLeftHand>().enabled = true;

        // Notify event system that 'players have been spawned'
        // Here subscribers should enable their components that require players to be present
        EventManager.TriggerEvent("gamePlayersSpawned", spawnedPlayer);

        Debug.Log("[PlayerSpawningController]: Player has been succesfully initialized");

        // Initialize the voice system
        PhotonVoiceCreator.instance.InitializeVoice();

        // Notify the event system that "Puzzles can calculate their solution" (if any server logic is present on puzzle prefabs)
        foreach (var type in PuzzleTypes.GetValues(typeof(PuzzleTypes)))
        {
            // One event is raised per PuzzleTypes value, so every puzzle type gets the chance to
            // compute its solution.
            EventManager.TriggerEvent("calculatePuzzleSolution", type);
        }      

        OnGameStartedCalls();
    }

    /// <summary>
    /// Raises the same events a real game start would, unlocking player controls.
    /// </summary>
    private void OnGameStartedCalls()
    {
        EventManager.TriggerEvent("gameGameStarted");
        EventManager.TriggerEvent("playerTogglePlayerControls", true);
    }
}
