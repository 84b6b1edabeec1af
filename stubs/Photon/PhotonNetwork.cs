// Stand-in for PUN 1.x (PhotonNetwork) and Photon's cloud, which can't be had here: one in-process
// server for the one local client. Connecting, the master server and the lobby answer on the next
// frames, one step a frame, through the callbacks PUN sends by name to every script.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum DisconnectCause
{
    ExceptionOnConnect,
    DisconnectByServerTimeout
}

public static class PhotonNetwork
{
    /// <summary>When true, the lobby is joined on connecting and OnConnectedToMaster is not sent.</summary>
    public static bool autoJoinLobby = true;

    static bool isConnected;
    static bool inLobby;
    static bool connecting;
    static readonly Queue<Action> incoming = new Queue<Action>();

    static PhotonNetwork()
    {
        EngineHost.frameStarted += Dispatch;
        EngineHost.resetting += () =>
        {
            autoJoinLobby = true;
            isConnected = false;
            inLobby = false;
            connecting = false;
            incoming.Clear();
        };
    }

    public static bool connected
    {
        get { return isConnected; }
    }

    public static bool insideLobby
    {
        get { return inLobby; }
    }

    /// <summary>Connects to the in-process server: OnConnectedToPhoton, then the lobby (or
    /// OnConnectedToMaster without autoJoinLobby) on the next frames.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (isConnected || connecting)
        {
            return false;
        }
        connecting = true;
        incoming.Enqueue(() =>
        {
            connecting = false;
            isConnected = true;
            EngineHost.Broadcast("OnConnectedToPhoton");
        });
        incoming.Enqueue(() =>
        {
            if (autoJoinLobby)
            {
                JoinedLobby();
            }
            else
            {
                EngineHost.Broadcast("OnConnectedToMaster");
            }
        });
        return true;
    }

    public static bool JoinLobby()
    {
        if (!isConnected || inLobby)
        {
            return false;
        }
        incoming.Enqueue(JoinedLobby);
        return true;
    }

    static void JoinedLobby()
    {
        if (isConnected)
        {
            inLobby = true;
            EngineHost.Broadcast("OnJoinedLobby");
        }
    }

    /// <summary>No room can be joined on this part of the stand-in, so there is none to leave.</summary>
    public static bool LeaveRoom()
    {
        return false;
    }

    public static void Disconnect()
    {
        incoming.Enqueue(() =>
        {
            if (isConnected)
            {
                isConnected = false;
                inLobby = false;
                EngineHost.Broadcast("OnDisconnectedFromPhoton");
            }
        });
    }

    public static void LoadLevel(int levelNumber)
    {
        SceneManager.LoadScene(levelNumber);
    }

    static void Dispatch()
    {
        if (incoming.Count > 0)
        {
            incoming.Dequeue()();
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
