// Stand-in for PUN 1.x's room part (PhotonNetwork's rooms, RoomInfo, Room, RoomOptions, TypedLobby,
// PhotonPlayer) and for the rooms Photon's server keeps: create, join, join random, join-or-create
// and leave are answered on the next frame; the rooms live here, shared with the host side.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static partial class PhotonNetwork
{
    internal static readonly List<Room> rooms = new List<Room>();
    internal static readonly List<Action> held = new List<Action>();
    static Room current;
    static PhotonPlayer local = new PhotonPlayer();
    static ClientState joinedFrom;

    static void ResetRooms()
    {
        rooms.Clear();
        held.Clear();
        current = null;
        local = new PhotonPlayer();
    }

    public static bool inRoom
    {
        get { return state == ClientState.Joined; }
    }

    public static Room room
    {
        get { return current; }
    }

    /// <summary>The local player; its ID is its number in the room, -1 outside one.</summary>
    public static PhotonPlayer player
    {
        get { return local; }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return current == null ? new PhotonPlayer[0] : current.players.Where(p => p != local).ToArray(); }
    }

    /// <summary>The room's creator, or who stays when the master leaves.</summary>
    public static bool isMasterClient
    {
        get { return current != null && current.masterId == local.ID; }
    }

    public static string playerName
    {
        get { return local.name; }
        set { local.name = value; }
    }

    /// <summary>Everyone connected: this client and the players in rooms.</summary>
    public static int countOfPlayers
    {
        get { return (connected ? 1 : 0) + rooms.Sum(r => r.players.Count(p => p != local)); }
    }

    /// <summary>The visible rooms, with only their lobby-listed properties; empty outside the lobby.</summary>
    public static RoomInfo[] GetRoomList()
    {
        return state == ClientState.JoinedLobby ? rooms.Where(r => r.isVisible).Select(r => r.Listed()).ToArray() : new RoomInfo[0];
    }

    /// <summary>OnCreatedRoom and OnJoinedRoom; a name in use (hidden rooms too): OnPhotonCreateRoomFailed.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return Request("CreateRoom", () =>
        {
            if (FindRoom(roomName) != null)
            {
                Failed("OnPhotonCreateRoomFailed", 32766, "That room name is taken");
            }
            else
            {
                Entered(NewRoom(roomName, roomOptions), true);
            }
        });
    }

    /// <summary>Joins by name, hidden rooms too; missing, closed or full: OnPhotonJoinRoomFailed.</summary>
    public static bool JoinRoom(string roomName)
    {
        return Request("JoinRoom", () => Join(FindRoom(roomName), "OnPhotonJoinRoomFailed"));
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return Request("JoinOrCreateRoom", () =>
        {
            if (FindRoom(roomName) == null)
            {
                Entered(NewRoom(roomName, roomOptions), true);
            }
            else
            {
                Join(FindRoom(roomName), "OnPhotonJoinRoomFailed");
            }
        });
    }

    /// <summary>The first open, visible room with space whose lobby-listed properties hold the
    /// expected values and whose MaxPlayers matches (0: any); else OnPhotonRandomJoinFailed.</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        return Request("JoinRandomRoom", () =>
        {
            Room match = rooms.FirstOrDefault(r => r.isOpen && r.isVisible && !r.full
                && (expectedMaxPlayers == 0 || r.max == expectedMaxPlayers)
                && (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(e => r.lobbyKeys.Contains(e.Key as string) && Equals(r.properties[e.Key], e.Value))));
            if (match == null)
            {
                Failed("OnPhotonRandomJoinFailed", 32760, "No room fits");
            }
            else
            {
                Entered(match, false);
            }
        });
    }

    /// <summary>OnLeftRoom on the next frame, the room's instantiated objects destroyed; then the
    /// lobby (or OnConnectedToMaster without autoJoinLobby) on the frame after.</summary>
    public static bool LeaveRoom()
    {
        if (state != ClientState.Joined)
        {
            return false;
        }
        state = ClientState.Leaving;
        incoming.Enqueue(() =>
        {
            if (state == ClientState.Leaving)
            {
                LeftRoom();
                state = ClientState.Authenticating;
                EngineHost.Broadcast("OnLeftRoom");
                incoming.Enqueue(ReachedMaster);
            }
        });
        return true;
    }

    /// <summary>Builds the Resources prefab, owned here; each PhotonView of the copy gets a view id
    /// (owner × 1000 + n) before it wakes.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!inRoom)
        {
            Debug.LogError("Outside a room, " + prefabName + " is not made.");
            return null;
        }
        return Spawn(prefabName, position, rotation, local.ID);
    }

    /// <summary>Takes an instantiated object out of the room, and destroys it.</summary>
    public static void Destroy(GameObject targetGo)
    {
        if (current != null)
        {
            current.instantiated.RemoveAll(made => ReferenceEquals(made.Value, targetGo));
        }
        UnityEngine.Object.Destroy(targetGo);
    }

    internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("No Resources prefab is called " + prefabName + ".");
            return null;
        }
        GameObject copy = null;
        EngineHost.Build(() =>
        {
            copy = UnityEngine.Object.Instantiate(prefab, position, rotation);
            int id = owner * 1000;
            foreach (PhotonView view in Views(copy))
            {
                while (PhotonView.Find(++id) != null)
                {
                }
                view.viewID = id;
                view.ownerId = owner;
            }
        });
        current.instantiated.Add(new KeyValuePair<int, GameObject>(owner, copy));
        return copy;
    }

    static IEnumerable<PhotonView> Views(GameObject go)
    {
        return go.components.OfType<PhotonView>().Concat(go.transform.children.SelectMany(child => Views(child.gameObject))).ToList();
    }

    internal static Room FindRoom(string roomName)
    {
        return rooms.FirstOrDefault(r => r.name == roomName);
    }

    internal static Room NewRoom(string roomName, RoomOptions options)
    {
        Room created = new Room(roomName, options ?? new RoomOptions());
        rooms.Add(created);
        return created;
    }

    internal static void Post(Action message)
    {
        incoming.Enqueue(message);
    }

    internal static void ReleaseHeld()
    {
        held.ForEach(incoming.Enqueue);
        held.Clear();
    }

    /// <summary>A room operation, allowed on the master server when ready; its answer comes on the
    /// next frame, or is held while the host side holds answers.</summary>
    static bool Request(string operation, Action answer)
    {
        if (state != ClientState.ConnectedToMaster && state != ClientState.JoinedLobby)
        {
            Debug.LogError(operation + " is refused: the client is not on the master server yet.");
            return false;
        }
        joinedFrom = state;
        state = ClientState.Joining;
        Action guarded = () =>
        {
            if (state == ClientState.Joining)
            {
                answer();
            }
        };
        if (PhotonHost.holdAnswers)
        {
            held.Add(guarded);
        }
        else
        {
            incoming.Enqueue(guarded);
        }
        return true;
    }

    static void Failed(string callback, int code, string message)
    {
        state = joinedFrom;
        EngineHost.Broadcast(callback, (object)new object[] { (short)code, message });
    }

    static void Join(Room target, string failure)
    {
        if (target == null)
        {
            Failed(failure, 32758, "No such room");
        }
        else if (!target.isOpen)
        {
            Failed(failure, 32764, "The room is closed");
        }
        else if (target.full)
        {
            Failed(failure, 32765, "The room is full");
        }
        else
        {
            Entered(target, false);
        }
    }

    /// <summary>In the room: OnCreatedRoom for its creator, OnJoinedRoom, then the RPCs others buffered.</summary>
    static void Entered(Room joined, bool created)
    {
        joined.Add(local);
        current = joined;
        state = ClientState.Joined;
        if (created)
        {
            EngineHost.Broadcast("OnCreatedRoom");
        }
        EngineHost.Broadcast("OnJoinedRoom");
        foreach (PhotonHost.RpcCall call in joined.buffered.Where(c => c.sender != local.ID).ToList())
        {
            PhotonView.Receive(call.viewID, call.method, call.args);
        }
    }

    static void LeftRoom()
    {
        if (current != null)
        {
            current.DestroyObjects(owner => true);
            current.Remove(local);
            current = null;
            local.ID = -1;
            PhotonVoiceNetwork.connected = false;
        }
    }
}

public class TypedLobby
{
}

public class RoomOptions
{
    /// <summary>0: no limit.</summary>
    public byte MaxPlayers;
    public bool IsVisible = true;
    public Hashtable CustomRoomProperties;
    /// <summary>The properties the lobby's room list shows, and join random matches.</summary>
    public string[] CustomRoomPropertiesForLobby;
}

/// <summary>A room as the lobby lists it.</summary>
public class RoomInfo
{
    internal string roomName;
    internal Hashtable properties = new Hashtable();
    internal bool isOpen = true;
    internal bool isVisible = true;
    internal int max;
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();

    internal RoomInfo()
    {
    }

    public string name
    {
        get { return roomName; }
    }

    public Hashtable customProperties
    {
        get { return properties; }
    }

    public bool open
    {
        get { return isOpen; }
    }

    public bool visible
    {
        get { return isVisible; }
    }

    public int playerCount
    {
        get { return players.Count; }
    }

    public int maxPlayers
    {
        get { return max; }
    }

    internal bool full
    {
        get { return max != 0 && players.Count >= max; }
    }
}

/// <summary>A room as the server keeps it: all its properties, its players and master, the RPCs
/// buffered in it and the objects instantiated in it.</summary>
public class Room : RoomInfo
{
    internal readonly string[] lobbyKeys;
    internal int masterId;
    internal readonly List<PhotonHost.RpcCall> buffered = new List<PhotonHost.RpcCall>();
    internal readonly List<KeyValuePair<int, GameObject>> instantiated = new List<KeyValuePair<int, GameObject>>();
    int nextActor = 1;

    internal Room(string roomName, RoomOptions options)
    {
        this.roomName = roomName;
        foreach (KeyValuePair<object, object> property in options.CustomRoomProperties ?? new Hashtable())
        {
            properties[property.Key] = property.Value;
        }
        lobbyKeys = options.CustomRoomPropertiesForLobby ?? new string[0];
        isVisible = options.IsVisible;
        max = options.MaxPlayers;
    }

    public new bool open
    {
        get { return isOpen; }
        set { isOpen = value; }
    }

    public new bool visible
    {
        get { return isVisible; }
        set { isVisible = value; }
    }

    internal RoomInfo Listed()
    {
        Hashtable shown = new Hashtable();
        foreach (string key in lobbyKeys.Where(properties.ContainsKey))
        {
            shown[key] = properties[key];
        }
        return new RoomInfo { roomName = roomName, properties = shown, isOpen = isOpen, isVisible = isVisible, max = max, players = players.ToList() };
    }

    /// <summary>The player gets the next number; the first in is master.</summary>
    internal void Add(PhotonPlayer player)
    {
        player.ID = nextActor++;
        players.Add(player);
        if (players.Count == 1)
        {
            masterId = player.ID;
        }
    }

    /// <summary>Its buffered RPCs go; the master passes to the lowest number left; an empty room closes.</summary>
    internal void Remove(PhotonPlayer player)
    {
        players.Remove(player);
        buffered.RemoveAll(c => c.sender == player.ID);
        if (players.Count == 0)
        {
            PhotonNetwork.rooms.Remove(this);
        }
        else if (masterId == player.ID)
        {
            masterId = players.Min(p => p.ID);
        }
    }

    internal void DestroyObjects(Func<int, bool> owners)
    {
        foreach (KeyValuePair<int, GameObject> made in instantiated.Where(i => owners(i.Key)).ToList())
        {
            instantiated.Remove(made);
            if (made.Value)
            {
                UnityEngine.Object.Destroy(made.Value);
            }
        }
    }
}

public class PhotonPlayer
{
    public readonly Hashtable customProperties = new Hashtable();
    public string name = string.Empty;

    internal PhotonPlayer()
    {
        ID = -1;
    }

    public int ID { get; internal set; }

    /// <summary>Merges the values in; a null value removes its key.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> property in propertiesToSet)
        {
            if (property.Value == null)
            {
                customProperties.Remove(property.Key);
            }
            else
            {
                customProperties[property.Key] = property.Value;
            }
        }
    }
}
