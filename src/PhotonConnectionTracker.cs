/*
 * Tracks internet and Photon connection state and returns the player to the main menu when the
 * connection drops in the scenes listed in activeScenes. A coroutine pings pingAddress, waits 5
 * seconds, and repeats; an offline-to-online change starts a Photon connection or joins the lobby.
 * Photon callbacks set and clear the master, lobby and room flags that the public getters report.
 * Failure and disconnect callbacks, and any scene load while the master flag is false, call
 * ConnectionLost, which loads MAIN_MENU only if currentScene is listed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PhotonConnectionTracker : Photon.PunBehaviour
{
    [Header("In What scenes should the player be returned to Main Menu on DC")]
    public LoadingController.Scenes[] activeScenes;

    [Header("Address pinged to test the internet connection")]
    public string pingAddress = "8.8.8.8";

    public static PhotonConnectionTracker instance;

    // Connected info
    bool connectedToInternet;
    bool connectedToPhotonMaster;
    bool connectedToPhotonLobby;
    bool connectedToPhotonRoom;

    // Current scene
    LoadingController.Scenes currentScene;

    private void Awake()
    {
        // The first tracker to wake claims the static instance; any later one destroys its whole
        // GameObject.
        if(instance == null)
        {
            instance = this;
        }
        
        if(instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;

        StartCoroutine(TestInternetConnection());
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }



    System.Collections.IEnumerator TestInternetConnection()
    {
        float timeTaken = 0;
        // Limit in seconds of accumulated frame time that a ping may take before it counts as
        // offline.
        float maxTime = 2;

        while (true)
        {
            Ping testPing = new Ping(pingAddress);
            timeTaken = 0;

            // Frame time is summed while waiting; at 60 fps the limit is passed after about 121
            // frames, which reports offline and abandons the ping.
            while (!testPing.isDone)
            {
                timeTaken += Time.deltaTime;

                if(timeTaken > maxTime)
                {
                    InternetConnectionUpdated(false);
                    break;
                }

                yield return null;
            }

            // timeTaken exceeds maxTime only on the timeout path, so this reports online exactly
            // when the ping finished within 2 seconds.
            if (timeTaken <= maxTime)
            {
                InternetConnectionUpdated(true);
            }

            yield return new WaitForSeconds(5);
        }
    }

    void InternetConnectionUpdated(bool state)
    {
        // Only a change of state acts, so a connect attempt happens once per offline-to-online
        // change; since the flag starts false, the first successful ping triggers it.
        if(state != connectedToInternet)
        {
            connectedToInternet = state;
            if (state)
            {
                ConnectToPhotonServers();
            }
        }
    }

    void ConnectToPhotonServers()
    {

        // When not connected, the flags are set later by the Photon callbacks; when already
        // connected, the master flag is set directly and the lobby is joined unless already inside
        // it.
        if (!PhotonNetwork.connected)
        {
            PhotonNetwork.ConnectUsingSettings(GameInfo.GAME_VERSION);
        }
        else 
        {
            connectedToPhotonMaster = true;

            if (PhotonNetwork.insideLobby)
            {
                connectedToPhotonLobby = true;
            }
            else
            {
                PhotonNetwork.JoinLobby();
            }
        }
    }

    public override void OnConnectedToPhoton()
    {
        base.OnConnectedToPhoton();

        connectedToPhotonMaster = true;
    }

    public override void OnJoinedLobby()
    {
        base.OnJoinedLobby();

        connectedToPhotonLobby = true;
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();

        connectedToPhotonRoom = true;
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        base.OnConnectionFail(cause);

        connectedToPhotonMaster = false;
        connectedToPhotonLobby = false;
        connectedToPhotonRoom = false;
    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        base.OnFailedToConnectToPhoton(cause);

        connectedToPhotonMaster = false;
        connectedToPhotonLobby = false;
        connectedToPhotonRoom = false;

        ConnectionLost();
    }

    public override void OnDisconnectedFromPhoton()
    {
        base.OnDisconnectedFromPhoton();

        connectedToPhotonMaster = false;
        connectedToPhotonLobby = false;
        connectedToPhotonRoom = false;

        ConnectionLost();
    }

    public override void OnLeftRoom()
    {
        base.OnLeftRoom();

        connectedToPhotonRoom = false;
    }

    public bool ConnectedToInternet()
    {
        return connectedToInternet;
    }

    public bool ConnectedToMaster()
    {
        return connectedToPhotonMaster;
    }

    public bool ConnectedToLobby()
    {
        return connectedToPhotonLobby;
    }

    public bool ConnectedToRoom()
    {
        return connectedToPhotonRoom;
    }

// Track Scene Names
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The build index is cast straight to the enum, so the enum values must follow the scene
        // build order.
        currentScene = (LoadingController.Scenes)scene.buildIndex;

        if(currentScene == LoadingController.Scenes.MAIN_MENU)
        {
            if (connectedToPhotonRoom)
            {
                PhotonNetwork.LeaveRoom();
            }
        }
    
        // ConnectionLost itself only acts in listed scenes, so this check does nothing elsewhere.
        if (!connectedToPhotonMaster)
        {
            ConnectionLost();
        }
    }

    void ConnectionLost()
    {
        // With an empty activeScenes array no scene ever returns the player to the menu.
        for(int i = 0; i < activeScenes.Length; i++)
        {
            if(currentScene == activeScenes[i])
            {
                LoadingController.LoadScene(LoadingController.Scenes.MAIN_MENU);
            }
        }
    }

    /// <summary>
    /// Public entry for starting the same connect-or-join-lobby step from outside.
    /// </summary>
    public void ConnectToServer()
    {
        ConnectToPhotonServers();
    }
}
