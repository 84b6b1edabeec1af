/*
 * Plays the spike floor and the theater through the VR player's own touches, cranks and levers,
 * and through RPCs sent as the other player via PhotonHost, then checks scene state, animator
 * triggers, sent RPCs and heard events. Each test begins with Enter, which sets the shared player
 * field. Paths reads the RPC log that Enter clears. Time moves only through EngineHost.Step and
 * Run, so the asserts sit just before and just after delays, such as the spike reset teleport and
 * the marionette's pose changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using VRTK;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The spike floor and the theater of GAME_SCENE, played by the VR player (role 0) with the
/// other player on Photon's host side.</summary>
public class SpikeAndTheaterTests : GameTest
{
    /// <summary>
    /// The local VrPlayer returned by StartGame in Enter. Each touch made by "this player" passes
    /// it, so every test must call Enter first.
    /// </summary>
    GameObject player;

    /// <summary>GAME_SCENE from the spike checkpoint, this player the master or not, both ready; the
    /// local VrPlayer spawned.</summary>
    void Enter(bool master)
    {
        player = StartGame(3, 0, master);
        // Clears the RPCs sent during setup, so Paths only sees the path choices made by the test
        // itself.
        PhotonHost.received.Clear();
    }

    /// <summary>
    /// Lists the solution indices this side sent, in sending order. Count is how many picks were
    /// made and Last is the current path, so it is empty when this side picked nothing.
    /// </summary>
    static List<int> Paths()
    {
        return PhotonHost.received.Where(rpc => rpc.method == "SendChosenSpikeSolutionRPC").Select(rpc => (int)rpc.args[0]).ToList();
    }

    /// <summary>
    /// One entry per navmesh obstacle row, true where that row's obstacle object is active.
    /// Indexing follows spikes.navMeshObstacleRows.
    /// </summary>
    static bool[] Rows(SpikePuzzleController spikes)
    {
        return spikes.navMeshObstacleRows.Select(row => row.gameObject.activeSelf).ToArray();
    }

    static SpikePressurePlateSlotView Plate(int slot)
    {
        // The slot's row is slotID / 10: slot 23 is row 2, slot 1 is row 0 and slot 32 is row 3.
        // First throws if no plate has that slotID.
        return Object.FindObjectsOfType<SpikePressurePlateSlotView>().First(p => p.slotID == slot);
    }

    static SpikePressurePlateSlotView OffPath(SpikeSolutionModel path, int row)
    {
        // Finds a plate in the given row (by slotID / 10, so slot 31 gives row 3) that is not in
        // the path's solutionSequence. First throws when every plate of that row lies on the path.
        return Object.FindObjectsOfType<SpikePressurePlateSlotView>().First(p => p.slotID / 10 == row && !path.solutionSequence.Contains(p));
    }

    static bool Raised(SpikePressurePlateSlotView plate)
    {
        // True once the "Raise" trigger has been set on the plate's spike animator, as recorded by
        // EngineHost.Triggers.
        return EngineHost.Triggers(plate.spikes.GetComponent<Animator>()).Contains("Raise");
    }

    [Fact]
    public void SpikeFloorThePathsPlatesOpenTheRowsAWrongPlateResetsAndTheEndOpensTheExit()
    {
        Enter(true);
        SpikePuzzleController spikes = Find<SpikePuzzleController>();
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED");
        // The teleport rig's transform. A wrong step moves it to playerResetPoint, so the test
        // compares its position.
        Transform rig = Find<VRTK_HeightAdjustTeleport>().transform;

        Touch("SpikeSlab", player);
        Assert.True(GameObject.Find("SpikeEntranceDoor").GetComponent<DoorView>().doorIsLocked);
        // Single asserts that touching the slab made exactly one path choice. That index selects
        // the active SpikeSolutionModel.
        SpikeSolutionModel path = spikes.solutions[Paths().Single()];
        Assert.All(spikes.openBook, book => Assert.Same(path.openBookMaterial, book.sharedMaterial));
        // Only the first three steps are stepped on. Rows 0–2 clear while row 3's obstacle stays,
        // which gives false, false, false, true.
        for (int row = 0; row < 3; row++)
        {
            Touch(path.solutionSequence[row].gameObject, player);
        }
        Assert.Equal(new[] { false, false, false, true }, Rows(spikes));

        // A row-3 plate off the path is the wrong step. It raises its spikes, re-activates every
        // row and makes the master pick a second path.
        SpikePressurePlateSlotView wrong = OffPath(path, 3);
        Touch(wrong.gameObject, player);
        Assert.True(Raised(wrong));
        Assert.All(Rows(spikes), Assert.True);
        Assert.Equal(2, Paths().Count);
        // The open books swap to the material of the newly picked path, Paths()[1], not the first
        // one.
        Assert.Same(spikes.solutions[Paths()[1]].openBookMaterial, spikes.openBook[0].sharedMaterial);
        // The reset teleport lands between 0.9 s and 1.1 s after the wrong step: the rig is not
        // there yet at 0.9 s and is there after 0.2 s more.
        EngineHost.Run(0.9f);
        Assert.NotEqual(spikes.playerResetPoint.position, rig.position);
        EngineHost.Run(0.2f);
        Assert.Equal(spikes.playerResetPoint.position, rig.position);

        // Touching the slab again after the first pick sends no new path, so the count stays at 2.
        Touch("SpikeSlab", player);
        Assert.Equal(2, Paths().Count);

        Touch("SpikeEndTrigger", player);
        Assert.Contains(achievements, a => (string)a[0] == "SPIKE_PUZZLE_ROAM");
        // The one wrong step costs the perfect-play achievement while the roam achievement is
        // still given.
        Assert.DoesNotContain(achievements, a => (string)a[0] == "PERFECT_PLAY_SPIKE_PUZZLE");
        DoorView exit = GameObject.Find("SpikeExitDoor").GetComponent<DoorView>();
        Assert.False(exit.doorIsLocked);
        Assert.Contains("Open", EngineHost.Triggers(exit.GetComponent<Animator>()));
    }

    [Fact]
    public void SpikePlatesOfThePathPassInAnyOrderAndThePartnersWrongStepResetsWithoutTeleportingAnyoneHere()
    {
        Enter(false);
        SpikePuzzleController spikes = Find<SpikePuzzleController>();
        Transform rig = Find<VRTK_HeightAdjustTeleport>().transform;
        // As non-master, this side takes path 0 from the partner's RPC. The step lets that RPC be
        // handled before any plate is touched.
        PartnerSends(spikes, "SendChosenSpikeSolutionRPC", 0);
        EngineHost.Step();

        // The rows follow the latest plate touched: plate 23 (row 2) clears rows 0–2, then plate 1
        // (row 0) leaves only row 0 clear. Neither is a wrong step, so no spikes rise.
        Touch(Plate(23).gameObject, player);
        Assert.Equal(new[] { false, false, false, true }, Rows(spikes));
        Touch(Plate(1).gameObject, player);
        Assert.Equal(new[] { false, true, true, true }, Rows(spikes));
        Assert.DoesNotContain(Object.FindObjectsOfType<SpikePressurePlateSlotView>(), Raised);

        Vector3 before = rig.position;
        // A second VrPlayer stands in for the partner's body, so the wrong step on plate 32 (row
        // 3) is made by the other player.
        GameObject partner = PhotonHost.Instantiate("VrPlayer", Vector3.zero, Quaternion.identity);
        Touch(Plate(32).gameObject, partner);
        // 1.5 s is past the 0.9–1.1 s reset delay of the first test. The rig still must not have
        // moved and, not being master, this side sends no new path.
        EngineHost.Run(1.5f);
        Assert.True(Raised(Plate(32)));
        Assert.All(Rows(spikes), Assert.True);
        Assert.Equal(before, rig.position);
        Assert.Empty(Paths());
    }

    [Fact]
    public void EverySpikePathGetsPicked()
    {
        // The first pick comes from the slab and each of the 12 wrong row-0 steps triggers
        // another, so 13 picks in all must cover indices 0, 1 and 2.
        Enter(true);
        SpikePuzzleController spikes = Find<SpikePuzzleController>();
        Touch("SpikeSlab", player);
        for (int i = 0; i < 12; i++)
        {
            // OffPath uses the current path, Paths().Last(), so each step is wrong for whichever
            // path was just picked.
            Touch(OffPath(spikes.solutions[Paths().Last()], 0).gameObject, player);
        }
        Assert.Equal(new[] { 0, 1, 2 }, Paths().Distinct().OrderBy(p => p));
    }

    // ---- Theater

    static void Crank(SceneProp.SCENE_PROP prop, int laps)
    {
        // Child names come from float formatting: 90f gives "CrankIndex90" and 0f gives
        // "CrankIndex0".
        Transform crank = GameObject.Find("Crank" + prop).transform;
        Collider handle = crank.Find("Handle").GetComponent<BoxCollider>();
        // Direction comes from the order the handle enters the index triggers. Crank(KING, -1)
        // passes 270, 180, 90, 0 once, and Crank(KING, 2) passes 0, 90, 180, 270 twice.
        float[] order = laps > 0 ? new[] { 0f, 90f, 180f, 270f } : new[] { 270f, 180f, 90f, 0f };
        for (int lap = 0; lap < Math.Abs(laps); lap++)
        {
            foreach (float value in order)
            {
                crank.Find("CrankIndex" + value).gameObject.SendMessage("OnTriggerEnter", handle);
            }
        }
        // One step after all laps lets the prop react before the caller asserts.
        EngineHost.Step();
    }

    static void Use<T>() where T : VRTK_InteractableObject
    {
        // Starts using the first interactable of type T that Find returns, then steps once so its
        // effect is visible.
        Find<T>().StartUsing();
        EngineHost.Step();
    }

    static SceneProp Prop(SceneProp.SCENE_PROP name)
    {
        return Object.FindObjectsOfType<SceneProp>().First(p => p.scene_prop == name);
    }

    static string SceneText()
    {
        return Find<TheaterSceneTextView>().sceneText.text;
    }

    [Fact]
    public void TheaterFiveScenesSetWithCranksLightAndLeverUnlockTheTrapDoor()
    {
        Enter(true);
        TheaterPuzzleController theater = Find<TheaterPuzzleController>();
        // Each Hear list collects the argument array of every later event with that name, so
        // Single, Last and Count read what was fired.
        List<object[]> dempen = Hear("soundDempenPuzzleAudio"), achievements = Hear("ACHIEVEMENT_UNLOCKED");
        List<object[]> solved = Hear(PuzzleEventTypes.PLAYER_SOLVED_PUZZLE), fails = Hear(PuzzleEventTypes.PLAYER_FAILS);

        // A lever pull before the record player starts a scene counts as no fail and shows no
        // scene objects.
        Use<VR_TheaterSolutionLever>();
        Assert.Empty(fails);
        Assert.False(theater.activeGameObjectsPerScene[0].activeSelf);

        Touch("TheaterMusicTrigger", player);
        Assert.Equal(theater.theaterIntroSentence, theater.theaterAudioSource.clip);
        Assert.True(theater.theaterAudioSource.isPlaying);
        Assert.True((bool)dempen.Single()[0]);
        // The dampen event fires true when the intro starts and false again within 4.1 s.
        EngineHost.Run(4.1f);
        Assert.False((bool)dempen.Last()[0]);

        Use<VR_RecordPlayerView>();
        Assert.Equal("Scene 1", SceneText());
        Assert.True(theater.activeGameObjectsPerScene[0].activeSelf);
        TheaterPuppetView marionette = Find<TheaterPuppetView>();
        Assert.Equal(marionette.positions[0].position, marionette.transform.position);
        // The marionette starts at positions[0] and has reached positions[1] by 60.1 s.
        EngineHost.Run(60.1f);
        Assert.Equal(marionette.positions[1].position, marionette.transform.position);

        // Two laps forward and one back leave the king at index 1. Cranks move relative to the
        // current index, while Move sets one directly.
        Crank(SceneProp.SCENE_PROP.KING, 2);
        Crank(SceneProp.SCENE_PROP.KING, -1);
        Use<VR_TheaterSolutionLever>();
        Assert.Equal("Scene 2", SceneText());
        Crank(SceneProp.SCENE_PROP.QUEEN, 3);
        Use<VR_TheaterSolutionLever>();
        Crank(SceneProp.SCENE_PROP.CASTLE, 3);
        Use<VR_TheaterSolutionLever>();
        Assert.Equal("Scene 4", SceneText());
        Crank(SceneProp.SCENE_PROP.KING, 1);
        Crank(SceneProp.SCENE_PROP.EVIL_KING, 3);
        // The partner's play-button RPC advances to scene 5 just as a local lever pull would.
        PartnerSends(Find<TheaterSolutionLever>(), "OnTheaterScenePlayButtonRPC");
        EngineHost.Step();
        Assert.Equal("Scene 5", SceneText());
        // In scene 5 the partner sets the people and switches the red light before the local lever
        // pull solves the puzzle.
        Move(SceneProp.SCENE_PROP.PEOPLE, 3);
        PartnerSends(Find<TheaterRedLightSwitch>(), "OnRedLightSwitchInteractionRPC");
        EngineHost.Step();
        Use<VR_TheaterSolutionLever>();

        // No fail was heard across all five scenes, which the perfect-play and perfect-playthrough
        // achievements go with.
        Assert.Empty(fails);
        Assert.Equal(PuzzleTypes.THEATER, solved.Single()[0]);
        Assert.False(GameObject.Find("TheaterTrapDoor").GetComponent<TrapDoorView>().isLocked);
        Assert.Contains(achievements, a => (string)a[0] == "THEATER_PUZZLE_ROAM");
        Assert.Contains(achievements, a => (string)a[0] == "PERFECT_PLAY_THEATER_PUZZLE");
        Assert.Contains(achievements, a => (string)a[0] == "PERFECT_PLAYTHROUGH");
        // After 2.6 s the closing line plays on the theater's audio source.
        EngineHost.Run(2.6f);
        Assert.Equal(theater.lastLine, theater.theaterAudioSource.clip);
        Assert.True(theater.theaterAudioSource.isPlaying);
    }

    static void Move(SceneProp.SCENE_PROP name, int index)
    {
        // Sets the prop to an absolute index through the partner's MoveTheaterPropRPC, unlike
        // Crank's relative laps.
        PartnerSends(Prop(name), "MoveTheaterPropRPC", index);
        EngineHost.Step();
    }

    [Fact]
    public void TheaterScenesTakeZeroToTwoForARequiredZeroNeedTheLightInFiveAndAWrongPullFails()
    {
        Enter(true);
        List<object[]> fails = Hear(PuzzleEventTypes.PLAYER_FAILS), perfect = Hear(PuzzleEventTypes.PUZZLE_PERFECT_PLAY_STATUS);
        Use<VR_RecordPlayerView>();
        Crank(SceneProp.SCENE_PROP.KING, 1);
        // People at index 3 makes the scene-1 pull fail and stay on scene 1. One lap back to index
        // 2 then passes.
        Crank(SceneProp.SCENE_PROP.PEOPLE, 3);
        Use<VR_TheaterSolutionLever>();
        Assert.Single(fails);
        Assert.Equal("Scene 1", SceneText());
        Crank(SceneProp.SCENE_PROP.PEOPLE, -1);
        Use<VR_TheaterSolutionLever>();
        Assert.Equal("Scene 2", SceneText());

        Move(SceneProp.SCENE_PROP.QUEEN, 3);
        Use<VR_TheaterSolutionLever>();
        Move(SceneProp.SCENE_PROP.CASTLE, 3);
        Use<VR_TheaterSolutionLever>();
        Move(SceneProp.SCENE_PROP.KING, 1);
        Move(SceneProp.SCENE_PROP.EVIL_KING, 3);
        Use<VR_TheaterSolutionLever>();
        // Scene 5 with the props set but the red light off is the second fail, and the scene stays
        // at 5.
        Move(SceneProp.SCENE_PROP.PEOPLE, 3);
        Use<VR_TheaterSolutionLever>();
        Assert.Equal(2, fails.Count);
        Assert.Equal("Scene 5", SceneText());

        // Once the red light is on, the same props pass scene 5 and a single perfect-play status
        // event follows.
        Use<VR_RedLightSwitch>();
        Assert.True(Find<TheaterRedLightSwitch>().redLight.activeSelf);
        Use<VR_TheaterSolutionLever>();
        Assert.Equal(new object[] { false, true }, perfect.Single());
    }

    [Fact]
    public void PropsStayWithinZeroAndMaxMoveByStepsAwayFromTheirSideAndResetPerScene()
    {
        Enter(true);
        SceneProp people = Prop(SceneProp.SCENE_PROP.PEOPLE), king = Prop(SceneProp.SCENE_PROP.KING);
        float peopleZ = people.transform.localPosition.z, kingZ = king.transform.localPosition.z;
        // Both props start at index 0, as the z checks show. People's lap back stops at 0 and its
        // lap forward gives 1, so z = start − moveStep. The king's four laps stop at 3, so z =
        // start + 3·moveStep; the two props move in opposite z directions.
        Crank(SceneProp.SCENE_PROP.PEOPLE, -1);
        Crank(SceneProp.SCENE_PROP.KING, 4);
        Crank(SceneProp.SCENE_PROP.PEOPLE, 1);
        EngineHost.Run(6f);
        Assert.Equal(new[] { 1, 3 }, new[] { people.currentPositionIndex, king.currentPositionIndex });
        Assert.Equal(peopleZ - people.moveStep, people.transform.localPosition.z, 3);
        Assert.Equal(kingZ + 3 * king.moveStep, king.transform.localPosition.z, 3);

        SceneProp[] props = Object.FindObjectsOfType<SceneProp>();
        // Indexed by scene, listing the prop enum values whose index survives START_THEATER_SCENE.
        // Scenes 0 and 1 reset every prop to 0, scene 3 keeps only value 1, and scenes 2 and 4
        // keep all five.
        int[][] kept = { new int[0], new int[0], new[] { 0, 1, 2, 3, 4 }, new[] { 1 }, new[] { 0, 1, 2, 3, 4 } };
        for (int scene = 0; scene < 5; scene++)
        {
            foreach (SceneProp prop in props)
            {
                // Every prop is first put at index 2, so a prop reads 2 afterwards only if the
                // scene start kept it.
                Move(prop.scene_prop, 2);
            }
            EventManager.TriggerEvent(TheaterEventTypes.START_THEATER_SCENE, scene);
            Assert.All(props, p => Assert.Equal(kept[scene].Contains((int)p.scene_prop) ? 2 : 0, p.currentPositionIndex));
        }
    }

    [Fact]
    public void TheMarionetteTakesItsFivePositionsOverItsTimeAndDarkensTheViewWhileThePlayerIsNear()
    {
        Enter(true);
        TheaterPuppetView marionette = Find<TheaterPuppetView>();
        PuppetEffect darkness = Find<PuppetEffect>();
        List<object[]> toggles = Hear(TheaterEventTypes.TOGGLE_PUPPET_DARKNESS);
        // With 10 s given, the poses change about every 2 s. The loop checks each change at 0.1 s
        // before and after: 1.9/2.1, 3.9/4.1, 5.9/6.1 and 7.9/8.1.
        EventManager.TriggerEvent(TheaterEventTypes.ACTIVATE_THEATER_PUPPET, 10f);
        // The player's touch turns the darkness effect on.
        Touch(marionette.gameObject, player);
        Assert.True(darkness.effectOn);
        EngineHost.Run(1.9f);
        for (int pose = 1; pose < 5; pose++)
        {
            Assert.True(marionette.poses[pose - 1].activeSelf);
            EngineHost.Run(0.2f);
            Assert.True(marionette.poses[pose].activeSelf);
            Assert.Equal(marionette.positions[pose].position, marionette.transform.position);
            EngineHost.Run(1.8f);
        }
        // Five darkness toggles are heard by the last pose, and leaving the trigger adds exactly
        // one more, turning the effect off.
        Assert.Equal(5, toggles.Count);
        Assert.Equal(marionette.lastSentenceAudio, marionette.GetComponent<AudioSource>().clip);
        marionette.gameObject.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Assert.False(darkness.effectOn);
        Assert.Equal(6, toggles.Count);
    }
}
