// The host side of the Photon stand-in, not PUN's API: a test plays the other player and Photon's
// server here. Changes to the server's rooms are made at once; what the local client hears of them
// (callbacks, RPCs, stream values) comes at the start of the next frame, in the order sent.
// Everything is cleared by EngineHost.Reset.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonHost
{
    /// <summary>An RPC as sent: method, view id and arguments.</summary>
    public sealed class RpcCall
    {
        public readonly string method;
        public readonly object[] args;
        internal readonly int viewID;
        internal readonly int sender;

        internal RpcCall(int sender, int viewID, string method, object[] args)
        {
            this.sender = sender;
            this.viewID = viewID;
            this.method = method;
            this.args = args;
        }
    }

    /// <summary>The RPCs the other player got from this client, in order (buffered ones when it joins).</summary>
    public static readonly List<RpcCall> received = new List<RpcCall>();
    /// <summary>What this client's views wrote at each serialization: view id and the values.</summary>
    public static readonly List<KeyValuePair<int, object[]>> streamed = new List<KeyValuePair<int, object[]>>();
    static bool hold;

    static PhotonHost()
    {
        EngineHost.resetting += () =>
        {
            received.Clear();
            streamed.Clear();
            hold = false;
        };
    }

    /// <summary>While true the server keeps its answers to create and join requests (so the game's
    /// time-outs run); set back to false, it gives them on the next frame.</summary>
    public static bool holdAnswers
    {
        get { return hold; }
        set
        {
            hold = value;
            if (!value)
            {
                PhotonNetwork.ReleaseHeld();
            }
        }
    }

    /// <summary>True while this client's Photon Voice is in the voice room.</summary>
    public static bool voiceConnected
    {
        get { return PhotonVoiceNetwork.connected; }
    }

    /// <summary>The server's room of that name, hidden ones too (null if none): set its open and
    /// visible to close or hide it.</summary>
    public static Room FindRoom(string roomName)
    {
        return PhotonNetwork.FindRoom(roomName);
    }

    /// <summary>Another player creates a room and stays in it as its master.</summary>
    public static PhotonPlayer CreateRoom(string roomName, RoomOptions options, string playerName = "Partner")
    {
        if (FindRoom(roomName) != null)
        {
            throw new InvalidOperationException("A room named " + roomName + " exists already.");
        }
        return Enter(PhotonNetwork.NewRoom(roomName, options), playerName);
    }

    /// <summary>The other player joins this client's room: OnPhotonPlayerConnected on the next frame;
    /// it gets the RPCs buffered there.</summary>
    public static PhotonPlayer JoinRoom(string playerName = "Partner")
    {
        Room room = PhotonNetwork.room;
        if (room == null || room.full)
        {
            throw new InvalidOperationException("This client is in no room with space.");
        }
        PhotonPlayer player = Enter(room, playerName);
        received.AddRange(room.buffered);
        PhotonNetwork.Post(() =>
        {
            if (PhotonNetwork.room == room)
            {
                EngineHost.Broadcast("OnPhotonPlayerConnected", player);
            }
        });
        return player;
    }

    /// <summary>The other player leaves the named room (null: this client's room); the master passes to
    /// who stays, an empty room goes. In this client's room its objects go and
    /// OnPhotonPlayerDisconnected comes on the next frame.</summary>
    public static void LeaveRoom(string roomName = null)
    {
        Room room = roomName == null ? PhotonNetwork.room : FindRoom(roomName);
        PhotonPlayer player = Other(room);
        room.Remove(player);
        if (room == PhotonNetwork.room)
        {
            PhotonNetwork.Post(() =>
            {
                if (PhotonNetwork.room == room)
                {
                    room.DestroyObjects(owner => owner == player.ID);
                    EngineHost.Broadcast("OnPhotonPlayerDisconnected", player);
                }
            });
        }
    }

    /// <summary>The other player, in this client's room, sends an RPC to the view: its [PunRPC]
    /// methods run on the next frame (a missing view or method logs an error).</summary>
    public static void SendRpc(int viewID, string method, params object[] args)
    {
        Room room = PhotonNetwork.room;
        Other(room);
        PhotonNetwork.Post(() =>
        {
            if (PhotonNetwork.room == room)
            {
                PhotonView.Receive(viewID, method, args);
            }
        });
    }

    /// <summary>The other player's serialized values for the view: on the next frame its
    /// IPunObservable scripts read them once (box floats as floats), unless the view is owned here.</summary>
    public static void Serialize(int viewID, params object[] values)
    {
        Room room = PhotonNetwork.room;
        Other(room);
        PhotonNetwork.Post(() =>
        {
            if (PhotonNetwork.room == room)
            {
                PhotonView.Read(viewID, values);
            }
        });
    }

    /// <summary>The other player instantiates a Resources prefab in this client's room: built here at
    /// once, its views owned by that player (ids owner × 1000 + n).</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        return PhotonNetwork.Spawn(prefabName, position, rotation, Other(PhotonNetwork.room).ID);
    }

    static PhotonPlayer Enter(Room room, string playerName)
    {
        PhotonPlayer player = new PhotonPlayer { name = playerName };
        room.Add(player);
        return player;
    }

    static PhotonPlayer Other(Room room)
    {
        PhotonPlayer other = room == null ? null : room.players.FirstOrDefault(p => p != PhotonNetwork.player);
        if (other == null)
        {
            throw new InvalidOperationException("The other player is in no such room.");
        }
        return other;
    }
}
