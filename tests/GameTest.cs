using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world per process: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with its own save folder, and fails on an exception the
/// engine would only have logged. The helpers the test classes share.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly List<KeyValuePair<string, Action<object[]>>> listeners = new List<KeyValuePair<string, Action<object[]>>>();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", saveFolder);
        EngineHost.Reset();
    }

    public void Dispose()
    {
        listeners.ForEach(l => EventManager.StopListening(l.Key, l.Value));
        string[] errors = EngineHost.log.FindAll(line => line.StartsWith("Error: ") && !line.Contains("Could not read the saved") && !line.StartsWith("Error: Achievement Unlocked: ")).ToArray();
        EngineHost.Reset();
        if (Directory.Exists(saveFolder))
        {
            Directory.Delete(saveFolder, true);
        }
        Assert.Empty(errors);
    }

    protected static string SavePath(string id)
    {
        return Path.Combine(Application.persistentDataPath, id + ".xml");
    }

    /// <summary>What the event brings, each time, till the test ends.</summary>
    protected List<object[]> Hear(string eventName)
    {
        List<object[]> heard = new List<object[]>();
        Action<object[]> listener = heard.Add;
        EventManager.StartListening(eventName, listener);
        listeners.Add(new KeyValuePair<string, Action<object[]>>(eventName, listener));
        return heard;
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static GameObject Named(string name)
    {
        return GameObject.Find(name);
    }

    protected static T Model<T>(string id) where T : SaveModel
    {
        return (T)ModelManager.instance.GetModel(id);
    }

    protected static OptionsModel Options()
    {
        return Model<OptionsModel>(OptionsModel.ID);
    }

    protected static void Click(string name, int frames = 0)
    {
        Named(name).GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(frames);
    }

    /// <summary>How many RPCs of the method this client sent.</summary>
    protected static int Sent(string method)
    {
        return PhotonHost.received.Count(call => call.method == method);
    }

    /// <summary>The partner's RPC to the component's view.</summary>
    protected static void PartnerSends(Component target, string method, params object[] args)
    {
        PhotonHost.SendRpc(target.GetComponent<PhotonView>().viewID, method, args);
    }

    /// <summary>Who enters the named trigger, then a frame.</summary>
    protected static void Touch(string name, GameObject who)
    {
        Touch(Named(name), who);
    }

    protected static void Touch(GameObject trigger, GameObject who)
    {
        trigger.SendMessage("OnTriggerEnter", who.GetComponent<Collider>());
        EngineHost.Step();
    }

    protected static GameObject LocalPlayer()
    {
        return PlayerReferences.instance.playerPhotonView.gameObject;
    }

    /// <summary>Boot to the main menu.</summary>
    protected static void Boot()
    {
        GameScenes.Start();
        EngineHost.Run(3f);
    }

    /// <summary>Boot, then <see cref="EnterGame"/>.</summary>
    protected static GameObject StartGame(int checkpoint, int role = 0, bool master = true, bool ready = true)
    {
        Boot();
        return EnterGame(checkpoint, role, master, ready);
    }

    /// <summary>From the main menu: a room shared with the partner (made here when master), the lobby's
    /// role and checkpoint, GAME_SCENE, then when ready the partner's ready ping; the local VrPlayer.</summary>
    protected static GameObject EnterGame(int checkpoint, int role = 0, bool master = true, bool ready = true)
    {
        if (master)
        {
            PhotonNetwork.CreateRoom("Game", new RoomOptions { MaxPlayers = 2 }, null);
            EngineHost.Step(3);
            PhotonHost.JoinRoom();
        }
        else
        {
            PhotonHost.CreateRoom("Game", new RoomOptions { MaxPlayers = 2 });
            PhotonNetwork.JoinRoom("Game");
        }
        EngineHost.Step(3);
        Model<PlayerInfoModel>(PlayerInfoModel.ID).SetUserRole(role);
        Model<GameOverModel>(GameOverModel.ID).SetlastReachedCheckpoint(checkpoint);
        PhotonNetwork.LoadLevel((int)LoadingController.Scenes.GAME_SCENE);
        EngineHost.Step(2);
        return ready ? Ready(master) : null;
    }

    /// <summary>The partner's ready ping: both ready, the local VrPlayer spawned.</summary>
    protected static GameObject Ready(bool master = true)
    {
        PartnerSends(Find<GameSceneController>(), master ? "SendReadyStatusToMaster" : "SendReadyStatusToClient");
        EngineHost.Step(3);
        return LocalPlayer();
    }
}
