/*
 * Tests the water and dungeon puzzles of the game scene, on the local player's side and on a
 * partner's. Enter fakes trigger contact by sending OnTriggerEnter with the other object's
 * collider, so no physics is involved. TurnValve and Pull find a valve or lever by building its
 * object name from an enum value and call StartUsing on it. Solution reads back the index the test
 * side last sent in GetSolutionFromMaster and picks that entry from the water controller's
 * solutions, so it is valid only after that RPC has been recorded. Event lists from Hear are
 * subscribed after StartGame and are checked through Names, and the partner is played with
 * PhotonHost.Instantiate and SendRpc.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WaterAndDungeonTests : GameTest
{
    /// <summary>
    /// Casts the first argument of each recorded event to string; a recorded call with a non-string
    /// first argument throws InvalidCastException.
    /// </summary>
    static string[] Names(List<object[]> heard)
    {
        return heard.Select(a => (string)a[0]).ToArray();
    }

    [Fact]
    public void Job33_TheMasterRoamerOpensTheTwoValvesOfTheNameplatesColourAndTheWaterDrains()
    {
        StartGame(1);
        // The solution index is sent once; the nameplate is expected to share that solution's
        // material instance.
        WaterPuzzleSolutionModel solution = Solution();
        Assert.Equal(1, Sent("GetSolutionFromMaster"));
        Assert.Same(solution.namePlateMaterial, Find<MeshRenderer>("WaterDoorNameplate").material);
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED"), status = Hear(PuzzleEventTypes.PUZZLE_PERFECT_PLAY_STATUS);
        Transform water = GameObject.Find("WaterComponents").transform;
        float start = water.position.y;

        // Stepping on the start slab locks the entry door and starts the water rising within 2 s.
        Enter("WaterStartSlab", LocalPlayer());
        EngineHost.Run(2f);
        Assert.True(Find<DoorView>("WaterEntryDoor").doorIsLocked);
        Assert.True(water.position.y > start);
        // Turning exactly the needed valves drains the water back to its starting height, unlocks
        // the exit and unlocks roam plus perfect-play achievements, with one status event of true,
        // false.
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
        StartGame(1);
        Enter("WaterStartSlab", LocalPlayer());
        EngineHost.Run(1f);

        GameObject partner = PhotonHost.Instantiate("VrPlayer", Vector3.zero, Quaternion.identity);
        Assert.Null(partner.GetComponentInChildren<SphereCollider>());
        // The headset collider entering UnderWater starts drowning: the game scene is still active
        // 9 s later, and by 10.5 s the game-over scene shows a loss saved with the cause Drowned.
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
        StartGame(1);
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED"), ends = Hear(DungeonEventTypes.END_OF_DUNGEON_REACHED);
        Material lit = Find<MeshRenderer>("LITDungeonMap").material, unlit = Find<MeshRenderer>("UNLITDungeonMap").material;

        // The chandelier is started and given 1.7 s before the lit map is placed in its trigger;
        // 0.2 s later the lit map's alpha is higher and the unlit map's lower.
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
        DropGateView[] gates = Gates();
        // With the perfect lever order, gate 1 ends closed and gates 2 to 4 open, and after 3 s
        // every gate rests at the position matching its state.
        Assert.Equal(new[] { false, true, true, true }, gates.Select(g => g.isOpen));
        Assert.All(gates, g => Assert.Equal((g.isOpen ? g.openPosition : g.closePosition).position, g.transform.position));

        // Three trigger entries, including the headset's, still yield one END_OF_DUNGEON_REACHED
        // event.
        Enter("DungeonEndTrigger", LocalPlayer());
        Enter("DungeonEndTrigger", GameObject.Find("HeadsetCollider"));
        Enter("DungeonEndTrigger", LocalPlayer());
        EngineHost.Step();
        Assert.Single(ends);
        Assert.False(Find<DoorView>("DungeonExitDoor").doorIsLocked);
        Assert.Equal(new[] { "DUNGEON_PUZZLE_ROAM", "PERFECT_PLAY_DUNGEON_PUZZLE" }, Names(achievements));
        Assert.Equal(0, Sent("DungeonAchievementsUnlocked"));
        ParticleSystem snow = Find<ParticleSystem>("Snow");
        Assert.True(snow.emission.enabled);
        Assert.Equal(0f, snow.GetComponent<WindZone>().windMain);

        // Four further red pulls unlock the easter-egg achievement exactly once and start the
        // confetti.
        for (int i = 0; i < 4; i++)
        {
            Pull(MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE.RED);
        }
        Assert.Equal(1, Names(achievements).Count(a => a == "RED_LEVER_EASTER_EGG"));
        Assert.True(GameObject.Find("Confetti1").GetComponent<ParticleSystem>().isPlaying);
        AudioSource confetti = Find<AudioSource>("REDLever");
        // After the lever's object is destroyed, a later SFX volume change must not leave 0.4 on
        // that source.
        UnityEngine.Object.Destroy(confetti.gameObject);
        EngineHost.Step();
        EventManager.TriggerEvent("optionsSFXVolumeChanged", 0.4f);
        Assert.NotEqual(0.4f, confetti.volume);
    }

    [Fact]
    public void Partner_TheOtherPlayersSolutionAndSolvedPuzzlesReachTheClient()
    {
        // The partner reaches the slab and the host sends solution 2; the client shows that
        // solution's nameplate and raises the water without sending GetSolutionFromMaster itself.
        StartGame(1, 1, false);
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
        // The partner's solve drains the water and gives only the study achievement, with no
        // mesh-area toggle on this side.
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

    [Fact]
    public void WaterIsSolvedOnlyByTheOpenSetOfItsSolutionAndIgnoresOtherPuzzlesCalculations()
    {
        StartGame(1);
        WaterPuzzleSolutionModel solution = Solution();
        // A solution calculation for the dungeon does not trigger a second water solution request.
        EventManager.TriggerEvent(GameEventTypes.CALCULATE_PUZZLE_SOLUTION, PuzzleTypes.DUNGEON);
        Assert.Equal(1, Sent("GetSolutionFromMaster"));
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED"), status = Hear(PuzzleEventTypes.PUZZLE_PERFECT_PLAY_STATUS);
        Enter("WaterStartSlab", LocalPlayer());

        // Turning every valve opens them all and does not solve the puzzle; turning the single
        // valve outside the solution again leaves exactly the needed set open, which solves it.
        // Single() requires exactly one such valve.
        foreach (WaterPuzzleController.VALVE_COLORS color in Enum.GetValues(typeof(WaterPuzzleController.VALVE_COLORS)))
        {
            TurnValve(color);
        }
        Assert.Equal(0, Sent("PlayerSolvedWaterPuzzle"));
        TurnValve(((WaterPuzzleController.VALVE_COLORS[])Enum.GetValues(typeof(WaterPuzzleController.VALVE_COLORS))).Except(solution.valvesNeeded).Single());

        Assert.Equal(1, Sent("PlayerSolvedWaterPuzzle"));
        Assert.Equal(new[] { "WATER_PUZZLE_ROAM" }, Names(achievements));
        // Only roam is unlocked and perfect play is false, because extra valves were turned.
        Assert.Equal(new object[] { false, false }, status.Single());
    }

    [Fact]
    public void WaterRisesAtItsSpeedDrainsAtAFixedSpeedAndBackAtTheStartOpensTheDoorsOnce()
    {
        StartGame(1);
        List<object[]> opened = Hear(WaterEventTypes.OPEN_DOORS), meshes = Hear("DYNAMIC_MESH_FILTER_TOGGLE_MESH_AREAS"), removed = Hear("playerRemovecameraWaterEffect");
        WaterPuzzleRaiseWaterView view = UnityEngine.Object.FindObjectOfType<WaterPuzzleRaiseWaterView>();
        AudioSource sound = Find<AudioSource>("WaterSounds");
        Enter("WaterStartSlab", LocalPlayer());
        EngineHost.Run(2f);
        float risen = view.waterComponents.position.y - view.StartPosition.position.y;
        // Two seconds of rising move the water by moveSpeed × 2, to 4 decimals.
        Assert.Equal(view.moveSpeed * 2f, risen, 4);
        Assert.True(sound.isPlaying);

        foreach (WaterPuzzleController.VALVE_COLORS color in Solution().valvesNeeded)
        {
            TurnValve(color);
        }
        EngineHost.Step();
        // Draining goes at 0.75 per second whatever the rise speed; with a frame time of 0.02 one
        // step lowers the water by 0.015.
        Assert.Equal(risen - 0.75f * EngineHost.FrameTime, view.waterComponents.position.y - view.StartPosition.position.y, 4);
        // Steps one frame at a time until the first OPEN_DOORS event, so the checks below run on
        // the frame the doors open.
        while (opened.Count == 0)
        {
            EngineHost.Step();
        }
        Assert.Equal(view.StartPosition.position, view.waterComponents.position);
        Assert.False(view.gameObject.activeSelf);
        Assert.Same(view.areasEnabledOnComplete, meshes.Single()[0]);
        Assert.Equal(new object[] { PhotonNetwork.player.ID }, removed.Single());
        // The water sound stops within 1.4 s, and its object is deactivated by 1.5 s.
        EngineHost.Run(1.4f);
        Assert.False(sound.isPlaying);
        Assert.True(sound.gameObject.activeSelf);
        EngineHost.Run(0.1f);
        Assert.False(sound.gameObject.activeSelf);
        Assert.Single(opened);
    }

    [Fact]
    public void AHeadUnderTheSurfaceStartsTheWaterEffectForThisPlayerAboveRemovesItAndOnlyUnderWaterPutsTorchesOut()
    {
        StartGame(1);
        List<object[]> started = Hear("playerStartCameraWaterEffect"), removed = Hear("playerRemovecameraWaterEffect");
        Transform plane = GameObject.Find("WaterPlane").transform;
        GameObject head = GameObject.Find("HeadsetCollider"), fire = GameObject.Find("WaterTorchFire"), light = GameObject.Find("WaterTorchLight");

        Enter("UnderWater", head);
        // Under the surface the effect starts for this player's ID with the value 10, and the
        // water plane is flipped 180° on X; above the surface it is removed and the plane is
        // upright again.
        Assert.Equal(new object[] { PhotonNetwork.player.ID, 10f }, started.Single());
        Assert.Equal(Quaternion.Euler(-180f, 0f, 0f), plane.rotation);
        Enter("AboveWater", head);
        Assert.Equal(new object[] { PhotonNetwork.player.ID }, removed.Single());
        Assert.Equal(Quaternion.Euler(0f, 0f, 0f), plane.rotation);

        // The torch trigger reacts to the AboveWater and UnderWater objects themselves, not to the
        // player: only UnderWater puts fire and light out.
        Enter("WaterTorches", GameObject.Find("AboveWater"));
        Assert.True(fire.activeSelf && light.activeSelf);
        Enter("WaterTorches", GameObject.Find("UnderWater"));
        Assert.False(fire.activeSelf || light.activeSelf);
    }

    [Theory]
    [InlineData("RED,WHITE,GREEN,BLUE")]
    [InlineData("RED,WHITE,BLUE,GREEN,WHITE")]
    public void DungeonPerfectPlayNeedsTheLeversInOrderAndCountWhitePullsIncludedYetAnyWayIsSolved(string pulls)
    {
        StartGame(1);
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED"), status = Hear(PuzzleEventTypes.PUZZLE_PERFECT_PLAY_STATUS);
        // Names are parsed with case-sensitive Enum.Parse; both sequences miss perfect play, one
        // by order and one by an extra white pull, yet reaching the end still unlocks the exit.
        foreach (string type in pulls.Split(','))
        {
            Pull((MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE)Enum.Parse(typeof(MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE), type));
        }
        Enter("DungeonEndTrigger", LocalPlayer());
        EngineHost.Step();

        Assert.Equal(new[] { "DUNGEON_PUZZLE_ROAM" }, Names(achievements));
        Assert.Equal(new object[] { false, false }, status.Single());
        Assert.False(Find<DoorView>("DungeonExitDoor").doorIsLocked);
    }

    [Fact]
    public void ALeverTogglesEachLinkedGateByItsOwnStateAndOnlyThoseGatesMoveAndSound()
    {
        StartGame(1);
        ((OptionsModel)ModelManager.instance.GetModel(OptionsModel.ID)).SetSoundFXVolume(0.3f);
        DropGateView[] gates = Gates();
        Pull(MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE.RED);
        EngineHost.Run(3f);

        // After red has settled, blue closes gate 1 and opens gate 3; gate 2 is not linked, so it
        // gets no clip.
        Pull(MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE.BLUE);
        Assert.Equal(new[] { false, false, true, false }, gates.Select(g => g.isOpen));
        Assert.Same(gates[0].gateCloseSound, gates[0].GetComponent<AudioSource>().clip);
        Assert.Same(gates[2].gateOpenSound, gates[2].GetComponent<AudioSource>().clip);
        Assert.Equal(0.3f, gates[2].GetComponent<AudioSource>().volume);
        Assert.Null(gates[1].GetComponent<AudioSource>().clip);
        EngineHost.Run(3f);
        Assert.All(gates, g => Assert.Equal((g.isOpen ? g.openPosition : g.closePosition).position, g.transform.position));
    }

    [Fact]
    public void TheChandelierGoesDownAndBackUpAndTheMapsFadeWithItsDistance()
    {
        StartGame(1);
        ChandelierView chandelier = UnityEngine.Object.FindObjectOfType<ChandelierView>();
        Transform model = chandelier.chandelierModel.transform;
        GameObject map = GameObject.Find("LITDungeonMap");
        Material lit = map.GetComponent<MeshRenderer>().material, unlit = Find<MeshRenderer>("UNLITDungeonMap").material;
        VR_ChandelierSwitch lever = Find<VR_ChandelierSwitch>("ChandelierSwitch");
        // At rest the lit map is fully transparent and the unlit map fully opaque.
        Assert.Equal(new[] { 0f, 1f }, new[] { lit.color.a, unlit.color.a });

        lever.StartUsing();
        EngineHost.Run(2.1f);
        Assert.Same(chandelier.chandelierUpSound, model.GetComponent<AudioSource>().clip);
        float low = model.position.y;
        EngineHost.Run(1f);
        Assert.True(model.position.y > low);
        Enter("ChandelierModel", map);
        EngineHost.Step();
        // The alphas follow the distance divided by the trigger radius d: lit is 1 − d and unlit
        // is d, e.g. distance 1 with radius 4 gives lit 0.75 and unlit 0.25.
        float distance = Vector3.Distance(map.transform.position, model.position) / model.GetComponent<SphereCollider>().radius;
        Assert.Equal(1f - distance, lit.color.a, 4);
        Assert.Equal(distance, unlit.color.a, 4);

        lever.StartUsing();
        float y = model.position.y;
        EngineHost.Step();
        Assert.True(model.position.y < y);
        // Leaving the trigger restores the resting alphas 0 and 1.
        model.SendMessage("OnTriggerExit", map.GetComponent<Collider>());
        EngineHost.Step();
        Assert.Equal(new[] { 0f, 1f }, new[] { lit.color.a, unlit.color.a });

        // One SFX change sets both the chandelier's sound and the red lever's to 0.2.
        EventManager.TriggerEvent("optionsSFXVolumeChanged", 0.2f);
        Assert.Equal(0.2f, model.GetComponent<AudioSource>().volume);
        Assert.Equal(0.2f, Find<AudioSource>("REDLever").volume);
    }

    /// <summary>
    /// GameObject.Find returns only active objects and null when none match, in which case
    /// GetComponent throws NullReferenceException.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static void Enter(string trigger, GameObject other)
    {
        // SendMessage calls OnTriggerEnter on every script of the trigger object and hands it the
        // first Collider on the other object.
        GameObject.Find(trigger).SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    static WaterPuzzleSolutionModel Solution()
    {
        // Last with a predicate throws InvalidOperationException if no GetSolutionFromMaster call
        // has been recorded.
        return UnityEngine.Object.FindObjectOfType<WaterPuzzleController>().solutions[(int)PhotonHost.received.Last(c => c.method == "GetSolutionFromMaster").args[0]];
    }

    static DropGateView[] Gates()
    {
        // Index 0 is DungeonGate1, so array order matches gate numbers 1 to 4.
        return Enumerable.Range(1, 4).Select(i => Find<DropGateView>("DungeonGate" + i)).ToArray();
    }

    static void TurnValve(WaterPuzzleController.VALVE_COLORS color)
    {
        // Looks up the object named after the enum value followed by Valve.
        Find<VR_WaterValveView>(color + "Valve").StartUsing();
    }

    static void Pull(MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE type)
    {
        // Builds names such as REDLever from the enum value.
        Find<VR_MazeDoorSwitch>(type + "Lever").StartUsing();
    }
}
