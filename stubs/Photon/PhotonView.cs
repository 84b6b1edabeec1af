// Stand-in for PUN 1.x's PhotonView, RPCs (PunRPC, PhotonTargets), observed serialization
// (IPunObservable, PhotonStream, PhotonMessageInfo) and GameObject.GetPhotonView(). What goes to the
// other player is kept for the host side; what it sends comes in through PhotonHost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets
{
    All = 0,
    Others = 1,
    MasterClient = 2,
    OthersBuffered = 4
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public struct PhotonMessageInfo
{
}

/// <summary>The values one view writes in a serialization, read back in the order sent.</summary>
public class PhotonStream
{
    readonly bool writing;
    internal readonly List<object> data;
    int next;

    internal PhotonStream(bool writing, object[] values)
    {
        this.writing = writing;
        data = new List<object>(values ?? new object[0]);
    }

    public void SendNext(object obj)
    {
        if (!writing)
        {
            Debug.LogError("This stream is read here: nothing can be sent on it.");
            return;
        }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (writing)
        {
            Debug.LogError("This stream is written here: nothing can be read from it.");
            return null;
        }
        return data[next++];
    }
}

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}

/// <summary>A networked object's identity: scene views get their viewID from the scene (owner 0, run
/// by the master); PhotonNetwork.Instantiate gives ids and owner.</summary>
public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public int ownerId;

    /// <summary>Owned here, or a scene view (or one whose owner is gone) while this client is master.</summary>
    public bool isMine
    {
        get
        {
            bool ownerInRoom = ownerId != 0 && PhotonNetwork.room != null && PhotonNetwork.room.players.Any(p => p.ID == ownerId);
            return ownerId == PhotonNetwork.player.ID || !ownerInRoom && PhotonNetwork.isMasterClient;
        }
    }

    /// <summary>Any view with that id, on an inactive object too; null if none.</summary>
    public static PhotonView Find(int viewID)
    {
        return EngineHost.objects.SelectMany(go => go.components).OfType<PhotonView>().FirstOrDefault(v => !v.destroyed && v.viewID == viewID);
    }

    public void TransferOwnership(int newOwnerId)
    {
        ownerId = newOwnerId;
    }

    /// <summary>In a room: the [PunRPC] methods so named on this object run now when the target
    /// includes this client (All; MasterClient on the master); what reaches the other player is kept
    /// for the host side (OthersBuffered also for a later joiner).</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("No RPC is sent while the client is not connected.");
            return;
        }
        if (!PhotonNetwork.inRoom)
        {
            Debug.Log("Warning: outside a room, the RPC " + methodName + " is not sent.");
            return;
        }
        bool here = target == PhotonTargets.All || target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient;
        if (!here || target == PhotonTargets.All)
        {
            PhotonHost.RpcCall call = new PhotonHost.RpcCall(PhotonNetwork.player.ID, viewID, methodName, parameters);
            if (target == PhotonTargets.OthersBuffered)
            {
                PhotonNetwork.room.buffered.Add(call);
            }
            if (PhotonNetwork.otherPlayers.Length > 0)
            {
                PhotonHost.received.Add(call);
            }
        }
        if (here)
        {
            Execute(methodName, parameters);
        }
    }

    /// <summary>Runs the RPC on every script of the object that has a [PunRPC] method so named, one
    /// declared on a base class included (an override runs).</summary>
    void Execute(string methodName, object[] args)
    {
        bool found = false;
        foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().Where(c => !c.destroyed).ToList())
        {
            MethodInfo method = null;
            for (Type type = script.GetType(); type != null && method == null; type = type.BaseType)
            {
                method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), false));
            }
            if (method == null)
            {
                continue;
            }
            found = true;
            try
            {
                method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (Exception e) when (e is ArgumentException || e is TargetParameterCountException)
            {
                Debug.LogError("View " + viewID + ": " + methodName + " does not take the arguments " + Types(args));
            }
        }
        if (!found)
        {
            Debug.LogError("View " + viewID + " has no RPC method " + methodName + " (" + Types(args) + ")");
        }
    }

    static string Types(object[] args)
    {
        return string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name));
    }

    internal static void Receive(int viewID, string methodName, object[] args)
    {
        PhotonView view = Find(viewID);
        if (view == null)
        {
            Debug.LogError("The RPC " + methodName + " came for view " + viewID + ", which is not here.");
            return;
        }
        view.Execute(methodName, args);
    }

    /// <summary>Ten times a second, in a room with another player: views owned here on active
    /// objects write their IPunObservable scripts; the values go to the host side.</summary>
    internal static void SerializeAll()
    {
        if (!PhotonNetwork.inRoom || PhotonNetwork.otherPlayers.Length == 0)
        {
            return;
        }
        foreach (PhotonView view in EngineHost.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<PhotonView>().ToList())
        {
            if (!view.destroyed && view.isMine)
            {
                PhotonStream stream = new PhotonStream(true, null);
                view.Serialize(stream);
                if (stream.data.Count > 0)
                {
                    PhotonHost.streamed.Add(new KeyValuePair<int, object[]>(view.viewID, stream.data.ToArray()));
                }
            }
        }
    }

    /// <summary>The other player's values: its scripts read them, unless the view is owned here.</summary>
    internal static void Read(int viewID, object[] values)
    {
        PhotonView view = Find(viewID);
        if (view == null)
        {
            Debug.LogError("Values came for view " + viewID + ", which is not here.");
        }
        else if (!view.isMine)
        {
            view.Serialize(new PhotonStream(false, values));
        }
    }

    void Serialize(PhotonStream stream)
    {
        foreach (IPunObservable observed in gameObject.components.Where(c => !c.destroyed).OfType<IPunObservable>().ToList())
        {
            try
            {
                observed.OnPhotonSerializeView(stream, new PhotonMessageInfo());
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }
    }

    static void LogException(Exception e)
    {
        Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }
}
