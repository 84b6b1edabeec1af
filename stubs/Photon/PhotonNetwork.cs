// Stand-in for PUN 1.x (PhotonNetwork) and Photon's cloud, which can't be had here: one in-process
// server for the one local client. The server's answers and what the other player sends are queued
// and delivered at the start of the next frame (all that was queued before it), through the
// callbacks PUN sends by name to every script; connecting and the lobby take one step a frame.
// Also PUN's SceneManagerHelper, which tells the active scene's build index.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum DisconnectCause
{
}

/// <summary>Where the client stands; only shown (ToString) by the game.</summary>
public enum ClientState
{
    Disconnected,
    ConnectingToMasterserver,
    Authenticating,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Leaving
}

public static partial class PhotonNetwork
{
    /// <summary>When true, the lobby is joined on connecting and OnConnectedToMaster is not sent.</summary>
    public static bool autoJoinLobby = true;

    static ClientState state;
    static bool loadingLevel;
    static int lastSerializeTick;
    static readonly Queue<Action> incoming = new Queue<Action>();

    static PhotonNetwork()
    {
        EngineHost.frameStarted += Dispatch;
        EngineHost.resetting += () =>
        {
            autoJoinLobby = true;
            state = ClientState.Disconnected;
            loadingLevel = false;
            lastSerializeTick = 0;
            incoming.Clear();
            ResetRooms();
        };
    }

    public static bool connected
    {
        get { return state != ClientState.Disconnected && state != ClientState.ConnectingToMasterserver; }
    }

    /// <summary>Connected, and no connection, lobby or room operation under way.</summary>
    public static bool connectedAndReady
    {
        get { return state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joined; }
    }

    public static ClientState connectionStateDetailed
    {
        get { return state; }
    }

    public static bool insideLobby
    {
        get { return state == ClientState.JoinedLobby; }
    }

    /// <summary>Connects to the in-process server: OnConnectedToPhoton, then the lobby (or
    /// OnConnectedToMaster without autoJoinLobby) on the next frames.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != ClientState.Disconnected)
        {
            return false;
        }
        state = ClientState.ConnectingToMasterserver;
        incoming.Enqueue(() =>
        {
            state = ClientState.Authenticating;
            EngineHost.Broadcast("OnConnectedToPhoton");
            incoming.Enqueue(ReachedMaster);
        });
        return true;
    }

    static void ReachedMaster()
    {
        if (!connected)
        {
            return;
        }
        state = ClientState.ConnectedToMaster;
        if (autoJoinLobby)
        {
            JoinedLobby();
        }
        else
        {
            EngineHost.Broadcast("OnConnectedToMaster");
        }
    }

    public static bool JoinLobby()
    {
        if (state != ClientState.ConnectedToMaster)
        {
            return false;
        }
        incoming.Enqueue(JoinedLobby);
        return true;
    }

    static void JoinedLobby()
    {
        if (state == ClientState.ConnectedToMaster)
        {
            state = ClientState.JoinedLobby;
            EngineHost.Broadcast("OnJoinedLobby");
        }
    }

    /// <summary>Leaving a room also ends its part there: OnLeftRoom, then OnDisconnectedFromPhoton.</summary>
    public static void Disconnect()
    {
        incoming.Enqueue(() =>
        {
            if (state == ClientState.Disconnected)
            {
                return;
            }
            bool wasInRoom = current != null;
            LeftRoom();
            state = ClientState.Disconnected;
            if (wasInRoom)
            {
                EngineHost.Broadcast("OnLeftRoom");
            }
            EngineHost.Broadcast("OnDisconnectedFromPhoton");
        });
    }

    /// <summary>Loads the scene; what comes from the network waits until it has loaded, as PUN
    /// pauses its message queue.</summary>
    public static void LoadLevel(int levelNumber)
    {
        loadingLevel = true;
        SceneManager.LoadScene(levelNumber);
    }

    static void Dispatch()
    {
        loadingLevel = false;
        for (int count = incoming.Count; count > 0 && incoming.Count > 0 && !loadingLevel; count--)
        {
            incoming.Dequeue()();
        }
        int tick = (int)Math.Floor(EngineHost.now * 10 + 1e-6);
        if (tick != lastSerializeTick)
        {
            lastSerializeTick = tick;
            PhotonView.SerializeAll();
        }
    }
}

public static class SceneManagerHelper
{
    public static int ActiveSceneBuildIndex
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }
}
