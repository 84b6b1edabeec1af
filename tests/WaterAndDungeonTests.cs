using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRTK;
using Xunit;

public class WaterAndDungeonTests : GameTest, IDisposable
{
    readonly List<KeyValuePair<string, Action<object[]>>> listeners = new List<KeyValuePair<string, Action<object[]>>>();

    void IDisposable.Dispose()
    {
        listeners.ForEach(l => EventManager.StopListening(l.Key, l.Value));
        Dispose();
    }

    List<object[]> Hear(string eventName)
    {
        List<object[]> heard = new List<object[]>();
        Action<object[]> listener = heard.Add;
        EventManager.StartListening(eventName, listener);
        listeners.Add(new KeyValuePair<string, Action<object[]>>(eventName, listener));
        return heard;
    }

    static string[] Names(List<object[]> heard)
    {
        return heard.Select(a => (string)a[0]).ToArray();
    }

    [Fact]
    public void Job33_TheMasterRoamerOpensTheTwoValvesOfTheNameplatesColourAndTheWaterDrains()
    {
        StartGame(true, 0);
        WaterPuzzleSolutionModel solution = Solution();
        Assert.Equal(1, Sent("GetSolutionFromMaster"));
        Assert.Same(solution.namePlateMaterial, Find<MeshRenderer>("WaterDoorNameplate").material);
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED"), status = Hear(PuzzleEventTypes.PUZZLE_PERFECT_PLAY_STATUS);
        Transform water = GameObject.Find("WaterComponents").transform;
        float start = water.position.y;

        Enter("WaterStartSlab", LocalPlayer());
        EngineHost.Run(2f);
        Assert.True(Find<DoorView>("WaterEntryDoor").doorIsLocked);
        Assert.True(water.position.y > start);
        foreach (WaterPuzzleController.VALVE_COLORS color in solution.valvesNeeded)
        {
            TurnValve(color);
        }
        EngineHost.Run(2f);

        Assert.Equal(start, water.position.y);
        Assert.False(Find<DoorView>("WaterExitDoor").doorIsLocked);
        Assert.Equal(new[] { "WATER_PUZZLE_ROAM", "PERFECT_PLAY_WATER_PUZZLE" }, Names(achievements));
        Assert.Equal(new object[] { true, false }, status.Single());
    }

    [Fact]
    public void Job33_AHeadUnderTheWaterDrownsThePlayerAndTheGameIsLost()
    {
        StartGame(true, 0);
        Enter("WaterStartSlab", LocalPlayer());
        EngineHost.Run(1f);

        Enter("UnderWater", GameObject.Find("HeadsetCollider"));
        EngineHost.Run(9f);
        Assert.Equal((int)LoadingController.Scenes.GAME_SCENE, SceneManager.GetActiveScene().buildIndex);
        EngineHost.Run(1.5f);

        GameOverModel model = (GameOverModel)ModelManager.instance.GetModel(GameOverModel.ID);
        Assert.False(model.PlayerWonGame());
        Assert.Equal("Drowned", model.GetCauseOfDeath());
        Assert.Contains("Drowned", File.ReadAllText(SavePath(GameOverModel.ID)));
        Assert.Equal((int)LoadingController.Scenes.GAME_OVER, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Job34_TheLitMapShowsTheWayTheLeversOpenTheGatesAndTheEndUnlocksTheExit()
    {
        StartGame(true, 0);
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED"), ends = Hear(DungeonEventTypes.END_OF_DUNGEON_REACHED);
        Material lit = Find<MeshRenderer>("LITDungeonMap").material, unlit = Find<MeshRenderer>("UNLITDungeonMap").material;

        Find<VR_ChandelierSwitch>("ChandelierSwitch").StartUsing();
        EngineHost.Run(1.7f);
        Enter("ChandelierModel", GameObject.Find("LITDungeonMap"));
        EngineHost.Step();
        float litAlpha = lit.color.a, unlitAlpha = unlit.color.a;
        EngineHost.Run(0.2f);
        Assert.True(lit.color.a > litAlpha);
        Assert.True(unlit.color.a < unlitAlpha);

        DungeonPuzzleController puzzle = UnityEngine.Object.FindObjectOfType<DungeonPuzzleController>();
        foreach (MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE type in puzzle.perfectSolution)
        {
            Pull(type);
        }
        EngineHost.Run(3f);
        DropGateView[] gates = Enumerable.Range(1, 4).Select(i => Find<DropGateView>("DungeonGate" + i)).ToArray();
        Assert.Equal(new[] { false, true, true, true }, gates.Select(g => g.isOpen));
        Assert.All(gates, g => Assert.Equal((g.isOpen ? g.openPosition : g.closePosition).position, g.transform.position));

        Enter("DungeonEndTrigger", LocalPlayer());
        Enter("DungeonEndTrigger", GameObject.Find("HeadsetCollider"));
        Enter("DungeonEndTrigger", LocalPlayer());
        EngineHost.Step();
        Assert.Single(ends);
        Assert.False(Find<DoorView>("DungeonExitDoor").doorIsLocked);
        Assert.Equal(new[] { "DUNGEON_PUZZLE_ROAM", "PERFECT_PLAY_DUNGEON_PUZZLE" }, Names(achievements));
        Assert.Equal(1, Sent("DungeonAchievementsUnlocked"));
        ParticleSystem snow = Find<ParticleSystem>("Snow");
        Assert.True(snow.emission.enabled);
        Assert.Equal(0f, snow.GetComponent<WindZone>().windMain);

        for (int i = 0; i < 4; i++)
        {
            Pull(MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE.RED);
        }
        Assert.Equal(1, Names(achievements).Count(a => a == "RED_LEVER_EASTER_EGG"));
        Assert.True(GameObject.Find("Confetti1").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void Partner_TheOtherPlayersSolutionAndSolvedPuzzlesReachTheClient()
    {
        StartGame(false, 1);
        GameObject avatar = PhotonHost.Instantiate("VrPlayer", new Vector3(30f, 0f, 16f), Quaternion.identity);
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED"), meshes = Hear("DYNAMIC_MESH_FILTER_TOGGLE_MESH_AREAS");
        WaterPuzzleController puzzle = UnityEngine.Object.FindObjectOfType<WaterPuzzleController>();
        Transform water = GameObject.Find("WaterComponents").transform;
        float start = water.position.y;

        Enter("WaterStartSlab", avatar);
        PhotonHost.SendRpc(puzzle.GetComponent<PhotonView>().viewID, "GetSolutionFromMaster", 2);
        EngineHost.Run(1f);
        Assert.Same(puzzle.solutions[2].namePlateMaterial, Find<MeshRenderer>("WaterDoorNameplate").material);
        Assert.True(water.position.y > start);
        PhotonHost.SendRpc(puzzle.GetComponent<PhotonView>().viewID, "PlayerSolvedWaterPuzzle");
        EngineHost.Run(1f);
        Assert.Equal(start, water.position.y);
        Assert.Equal(new[] { "WATER_PUZZLE_STUDY" }, Names(achievements));
        Assert.Empty(meshes);
        Assert.Equal(0, Sent("GetSolutionFromMaster"));

        PhotonHost.SendRpc(UnityEngine.Object.FindObjectOfType<DungeonPuzzleController>().GetComponent<PhotonView>().viewID, "DungeonAchievementsUnlocked");
        EngineHost.Step();
        Assert.Contains("DUNGEON_PUZZLE_STUDY", Names(achievements));
    }

    /// <summary>Starts to the main menu, enters a room with the other player (this client its master
    /// or not) in the given role, loads the game scene and answers the ready ping as the other player.</summary>
    static void StartGame(bool master, int role)
    {
        GameScenes.Start();
        EngineHost.Run(3f);
        ((PlayerInfoModel)ModelManager.instance.GetModel(PlayerInfoModel.ID)).SetUserRole(role);
        if (master)
        {
            PhotonNetwork.CreateRoom("Room", new RoomOptions(), null);
            EngineHost.Step();
            PhotonHost.JoinRoom();
        }
        else
        {
            PhotonHost.CreateRoom("Room", new RoomOptions());
            PhotonNetwork.JoinRoom("Room");
        }
        EngineHost.Step();
        PhotonNetwork.LoadLevel((int)LoadingController.Scenes.GAME_SCENE);
        EngineHost.Step(2);
        PhotonHost.SendRpc(UnityEngine.Object.FindObjectOfType<GameSceneController>().photonView.viewID, master ? "SendReadyStatusToMaster" : "SendReadyStatusToClient");
        EngineHost.Run(1f);
    }

    static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static void Enter(string trigger, GameObject other)
    {
        GameObject.Find(trigger).SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    static GameObject LocalPlayer()
    {
        return PlayerReferences.instance.playerPhotonView.gameObject;
    }

    static int Sent(string method)
    {
        return PhotonHost.received.Count(c => c.method == method);
    }

    static WaterPuzzleSolutionModel Solution()
    {
        return UnityEngine.Object.FindObjectOfType<WaterPuzzleController>().solutions[(int)PhotonHost.received.Last(c => c.method == "GetSolutionFromMaster").args[0]];
    }

    static void TurnValve(WaterPuzzleController.VALVE_COLORS color)
    {
        Find<VR_WaterValveView>(color + "Valve").StartUsing();
    }

    static void Pull(MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE type)
    {
        Find<VR_MazeDoorSwitch>(type + "Lever").StartUsing();
    }
}
