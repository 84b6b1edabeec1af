/*
 * Drives the eye-symbol and painting-slab puzzles through their VR component hooks and checks
 * doors, achievements, sent RPCs, the darkness timer, candle lighting and sounds. Static helpers
 * find scene objects by name, raise VRTK use and snap-zone events, and step the engine after each
 * action so the controllers react before the next assertion. The active solution is read back from
 * what the scene renders (eye materials, painting material) and then used to choose which symbols
 * to press or which slabs to snap. Non-master tests inject the partner's RPCs through PartnerSends
 * and step once so the call is handled.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRTK;
using Xunit;

/// <summary>
/// Jobs 31 and 32 and their rules, on the GAME_SCENE builder's eyes and painting rooms: a room with
/// the partner, GAME_SCENE, the partner's ready ping, then the player's part and the partner's RPCs.
/// </summary>
public class EyesAndPaintingTests : GameTest
{
    /// <summary>The walkie-talkie grabbed, then the eye slab: returns the solution the eyes show.</summary>
    static EyePuzzleModel StartEyes(GameObject player)
    {
        // The walkie must be grabbed before the slab is touched: the first test touches the slab
        // without it and the symbol wall stays hidden.
        Named("WalkieTalkie1").GetComponent<VR_WalkieTalkie>().Grabbed();
        Touch("EyeStartingSlab", player);
        // Both materials are read after the start and matched by reference against the
        // controller's list. Single throws unless exactly one solution has this left/right pair,
        // so a bad match fails the test at once.
        Material left = Named("LeftEye").GetComponent<MeshRenderer>().material;
        Material right = Named("RightEye").GetComponent<MeshRenderer>().material;
        return Find<EyePuzzleController>().eyePuzzleSolutions.Single(s => s.leftEye == left && s.rightEye == right);
    }

    static SymbolInteractableView Symbol(int id)
    {
        // Glyph indices from a solution map straight to object names, so index 4 looks up
        // "Symbol4".
        return Named("Symbol" + id).GetComponent<SymbolInteractableView>();
    }

    static void Press(int id)
    {
        // One Step after StartUsing lets the controller handle the press before glow or door state
        // is read.
        Symbol(id).GetComponent<VR_SymbolInteractableView>().StartUsing();
        EngineHost.Step();
    }

    static Color Glow(int id)
    {
        // The emission colour is how the tests observe hover, pressed and reset highlight states.
        return Symbol(id).GetComponent<MeshRenderer>().material.GetColor("_EmissionColor");
    }

    static HieroglyphSolutionModel Painting()
    {
        // The painting's solution is found the same way as the eyes: by reference equality with
        // the shown material, and Single demands exactly one match.
        Material shown = Named("PaintingCube").GetComponent<Renderer>().material;
        return Find<HieroglyphPuzzleController>().solutions.Single(s => s.painting == shown);
    }

    /// <summary>VRTK snaps the slab into slot ONE-THREE (0-2), as its drop zone holds it.</summary>
    static void Snap(HieroglyphSlabModel slab, int slot)
    {
        // The int is cast to the slot enum and its name is appended, so 0 gives the ONE slot's
        // object.
        GameObject zone = Named("PaintingSlot" + (HieroglyphSlabSlotView.Slot)slot);
        // Reparenting and moving the slab stand in for the drop zone's physical snap. The
        // wrong-slab test checks that a failed attempt undoes both.
        slab.transform.SetParent(zone.transform);
        slab.transform.position = zone.transform.position;
        zone.GetComponent<VR_HieroglyphSlabSlotView>().OnObjectSnappedToDropZone(new SnapDropZoneEventArgs { snappedObject = slab.gameObject });
        EngineHost.Step();
    }

    static void Unsnap(HieroglyphSlabModel slab)
    {
        // The slot is found from the slab's own placedInSlot, so this is only called for a slab
        // that is currently placed.
        Named("PaintingSlot" + slab.placedInSlot).GetComponent<VR_HieroglyphSlabSlotView>().OnObjectUnsnappedFromDropZone(new SnapDropZoneEventArgs { snappedObject = slab.gameObject });
        EngineHost.Step();
    }

    static HieroglyphSlabModel[] Wrong(HieroglyphSolutionModel solution)
    {
        // Takes every slab from every solution, removes duplicates and this solution's slabs, then
        // keeps the first three. If fewer remain the array is shorter, and indexing up to 2 would
        // throw.
        return Find<HieroglyphPuzzleController>().solutions.SelectMany(s => s.solution).Distinct().Except(solution.solution).Take(3).ToArray();
    }

    static DoorView Door(string name)
    {
        return Named(name).GetComponent<DoorView>();
    }

    static bool CandlesLit()
    {
        // All is true for an empty set, so this also passes when no candles exist.
        return UnityEngine.Object.FindObjectsOfType<CandleView>().All(c => c.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void Job31_AfterTheWalkieTheEyeSlabShowsTheEyesAndTheirTwoSymbolsInOrderOpenTheExit()
    {
        GameObject player = StartGame(1);
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED");
        EyePuzzleController eyes = Find<EyePuzzleController>();
        // Touching the slab before holding the walkie does not reveal the wall.
        Touch("EyeStartingSlab", player);
        Assert.False(eyes.symbolWall.activeSelf);

        EyePuzzleModel solution = StartEyes(player);
        Assert.True(eyes.symbolWall.activeSelf);
        Assert.True(eyes.doorToOpen[0].doorIsLocked);
        // Glyphs are pressed in the order the solution lists them; the second test shows that the
        // reverse order fails.
        Press(solution.glyphIndex[0]);
        Press(solution.glyphIndex[1]);

        Assert.False(eyes.doorToOpen[0].doorIsLocked);
        // The perfect-play achievement comes second and only because no wrong pair was pressed
        // first.
        Assert.Equal(new[] { "EYES_PUZZLE_ROAM", "PERFECT_PLAY_EYES_PUZZLE" }, achievements.Select(a => (string)a[0]));
        Assert.Equal(1, Sent("EyePuzzleCompleted"));
    }

    [Fact]
    public void Job32_TheThreeSlabsThePaintingShowsSolveBeforeTheCandlesGoOutOrDarknessEndsTheGame()
    {
        GameObject player = StartGame(1);
        HieroglyphSolutionModel solution = Painting();
        Touch("PaintingStartingSlab", player);

        // Starting the painting locks the entrance, sets the timer to 180 s and starts the clock.
        // It also saves a game-over record that already names darkness as the cause, before any
        // timeout.
        Assert.True(Door("PaintingEntranceDoor").doorIsLocked);
        Assert.Equal(180f, Find<TimeBasedGameOver>().timeLeft, 1);
        Assert.True(Find<HieroglyphClockView>().clockSource.isPlaying);
        Assert.Contains("Darkness took over", File.ReadAllText(SavePath(GameOverModel.ID)));
        for (int i = 0; i < 3; i++)
        {
            // Slab i of the solution goes into slot i, filling slots ONE to THREE in order.
            Snap(solution.solution[i], i);
        }
        Assert.Equal(1, Sent("HieroglyphPuzzleSolved"));
        // The exit opens with a delay: it is still locked right after the solve and open after one
        // simulated second.
        Assert.True(Door("PaintingExitDoor").doorIsLocked);
        EngineHost.Run(1f);
        Assert.False(Door("PaintingExitDoor").doorIsLocked);
        Assert.False(Door("PaintingEntranceDoor").doorIsLocked);
        // Running 200 s, well past the 180 s timer, shows that solving stops it: the candles stay
        // lit and no game-over scene loads.
        EngineHost.Run(200f);
        Assert.True(CandlesLit());
        Assert.Equal((int)LoadingController.Scenes.GAME_SCENE, SceneManager.GetActiveScene().buildIndex);

        // The engine is reset and the save deleted so the second run starts without the first
        // run's file.
        EngineHost.Reset();
        File.Delete(SavePath(GameOverModel.ID));
        player = StartGame(1);
        Touch("PaintingStartingSlab", player);
        // The clusters are collected before the timeout because the scene then switches to
        // GAME_OVER.
        ClusterManager[] clusters = UnityEngine.Object.FindObjectsOfType<ClusterManager>();
        // 180.1 s is just past the 180 s timer.
        EngineHost.Run(180.1f);
        Assert.All(clusters, c => Assert.Equal(0f, c.clusterLight.intensity, 3));
        // The model is read after the scene change and must still hold the loss and the darkness
        // cause.
        GameOverModel over = (GameOverModel)ModelManager.instance.GetModel(GameOverModel.ID);
        Assert.Equal((int)LoadingController.Scenes.GAME_OVER, SceneManager.GetActiveScene().buildIndex);
        Assert.False(over.PlayerWonGame());
        Assert.Equal("Darkness took over", over.GetCauseOfDeath());
    }

    [Fact]
    public void EyesAWrongPairFailsAndRestoresTheGlowTheNextRightPairSolvesWithoutPerfectPlayHoverGlowsHalf()
    {
        GameObject player = StartGame(1);
        List<object[]> achievements = Hear("ACHIEVEMENT_UNLOCKED");
        EyePuzzleModel solution = StartEyes(player);
        int first = solution.glyphIndex[0], second = solution.glyphIndex[1];
        Color black = new Color(0f, 0f, 0f, 1f);

        // Hovering an unpressed symbol glows 0.2 grey, and its neighbour stays black.
        Symbol(second).OnPointedAt();
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f), Glow(second));
        Assert.Equal(black, Glow(first));
        Symbol(second).OnPointedAtLeave();
        Assert.Equal(black, Glow(second));
        // After a press, leaving the hover restores 0.4 grey, not black, so the pressed state
        // outlives the hover.
        Press(second);
        Symbol(second).OnPointedAt();
        Symbol(second).OnPointedAtLeave();
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f), Glow(second));
        // Pressing the second glyph before the first is a wrong pair. Both glows reset to black,
        // one failure sound is spawned and the door stays locked.
        Press(first);
        Assert.Equal(black, Glow(second));
        Assert.Equal(black, Glow(first));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip == SoundEffectTypes.instance.PUZZLE_FAILED);
        Assert.True(Find<EyePuzzleController>().doorToOpen[0].doorIsLocked);

        // The right order still solves after a failure, but only the roam achievement is granted.
        Press(first);
        Press(second);
        Assert.False(Find<EyePuzzleController>().doorToOpen[0].doorIsLocked);
        Assert.Equal(new[] { "EYES_PUZZLE_ROAM" }, achievements.Select(a => (string)a[0]));
    }

    [Fact]
    public void ANonMasterTakesTheMastersSolutionsIgnoresEarlySnapsStartsNothingAndOpensNoDoors()
    {
        // The false argument runs this client as the non-master described by the test name.
        GameObject player = StartGame(1, 0, false);
        EyePuzzleController eyes = Find<EyePuzzleController>();
        HieroglyphPuzzleController painting = Find<HieroglyphPuzzleController>();
        // The master's choice of eye solution 1 is what the eyes then show; Assert.Same compares
        // against that list entry.
        PartnerSends(eyes, "ReceiveSolutionFromMaster", 1);
        EngineHost.Step();
        Assert.Same(eyes.eyePuzzleSolutions[1], StartEyes(player));

        HieroglyphSolutionModel solution = painting.solutions[2];
        // These snaps come before the painting solution arrives and before the start slab is
        // touched. Together with the unsnap they produce neither a solved nor a failed RPC.
        for (int i = 0; i < 3; i++)
        {
            Snap(solution.solution[i], i);
        }
        Unsnap(solution.solution[2]);
        // Receiving index 2 switches the painting to solutions[2], and the client acknowledges
        // once with ClientHasSolution.
        PartnerSends(painting, "SendSolutionRPC", 2);
        EngineHost.Step();
        Assert.Same(solution, Painting());
        Assert.Equal(1, Sent("ClientHasSolution"));
        Assert.Equal(0, Sent("HieroglyphPuzzleSolved") + Sent("HieroglyphPuzzleFailed"));

        Touch("PaintingStartingSlab", player);
        // Only the master sends the chosen solution, so the non-master's touch sends nothing.
        Assert.Equal(0, Sent("SendChosenSolutionRPCHieroglyph"));
        for (int i = 0; i < 3; i++)
        {
            Snap(solution.solution[i], i);
        }
        // The non-master still reports the solve, but its exit door stays locked even after 2 s,
        // where the master's opens after 1 s.
        Assert.Equal(1, Sent("HieroglyphPuzzleSolved"));
        EngineHost.Run(2f);
        Assert.True(Door("PaintingExitDoor").doorIsLocked);
    }

    [Fact]
    public void TheMasterResendsTheSolutionTillAnsweredStartsOnceAndThreeWrongSlabsResetTillThreeAreIn()
    {
        GameObject player = StartGame(1);
        HieroglyphPuzzleController painting = Find<HieroglyphPuzzleController>();
        // Without an answer the master keeps resending. Over 4 s it sends two to four times; the
        // exact interval is not pinned.
        EngineHost.Run(4f);
        int sends = Sent("SendSolutionRPC");
        Assert.InRange(sends, 2, 4);
        // Once the partner answers ClientHasSolution, the count stays frozen for the next 4 s.
        PartnerSends(painting, "ClientHasSolution");
        EngineHost.Step();
        EngineHost.Run(4f);
        Assert.Equal(sends, Sent("SendSolutionRPC"));

        Touch("PaintingStartingSlab", player);
        // The start event is raised a second time by hand to show the chosen solution is sent once
        // only.
        EventManager.TriggerEvent(PuzzleEventTypes.PLAYER_STEPPED_ON_START_PUZZLE_SLAB, PuzzleTypes.HIEROGLYPH, player);
        Assert.Equal(1, Sent("SendChosenSolutionRPCHieroglyph"));

        HieroglyphSolutionModel solution = Painting();
        HieroglyphSlabModel[] wrong = Wrong(solution);
        // The start position is kept so the test can check that a failed attempt moves slab 0
        // back.
        Vector3 start = wrong[0].transform.position;
        for (int i = 0; i < 3; i++)
        {
            Snap(wrong[i], i);
        }
        // Three wrong slabs filling every slot give one failure. Each slab is returned, unparented
        // and marked EMPTY.
        Assert.Equal(1, Sent("HieroglyphPuzzleFailed"));
        Assert.Equal(start, wrong[0].transform.position);
        Assert.Null(wrong[0].transform.parent);
        Assert.All(wrong, s => Assert.Equal(HieroglyphSlabSlotView.Slot.EMPTY, s.placedInSlot));

        // A verdict comes only when all three slots are full. Removing slab 1 leaves two filled
        // after slab 2 goes in, so nothing is sent until slab 1 returns. The failure count stays
        // at one.
        Snap(solution.solution[0], 0);
        Snap(solution.solution[1], 1);
        Unsnap(solution.solution[1]);
        Snap(solution.solution[2], 2);
        Assert.Equal(0, Sent("HieroglyphPuzzleSolved"));
        Snap(solution.solution[1], 1);
        Assert.Equal(1, Sent("HieroglyphPuzzleSolved"));
        Assert.Equal(1, Sent("HieroglyphPuzzleFailed"));
    }

    [Fact]
    public void CandlesGoOutInEqualStepsClusterByClusterAndTheSoundsFollowTheTimerTheSolveAndTheWaterStart()
    {
        GameObject player = StartGame(1);
        // Sorting by clusterID lines the array up with the order in which the clusters go dark.
        ClusterModel[] clusters = UnityEngine.Object.FindObjectsOfType<ClusterModel>().OrderBy(c => c.clusterID).ToArray();
        AudioSource knocking = Find<HieroglyphKnockingOnDoor>().audioSource, clock = Find<HieroglyphClockView>().clockSource;
        Touch("PaintingStartingSlab", player);
        // At 40.1 s one candle of the first cluster is out and its light has dropped one step,
        // from 3 to 2.4.
        EngineHost.Run(40.1f);
        Assert.Equal(2.4f, clusters[0].GetComponent<ClusterManager>().clusterLight.intensity, 3);
        Assert.False(clusters[0].candles[0].GetComponent<ParticleSystem>().isPlaying);
        Assert.True(clusters[0].candles[1].GetComponent<ParticleSystem>().isPlaying);
        // By 90.1 s the first cluster is dark, the second is one step down at 2.4 and the third is
        // untouched at 3.
        EngineHost.Run(50f);
        Assert.Equal(0f, clusters[0].GetComponent<ClusterManager>().clusterLight.intensity, 3);
        Assert.Equal(2.4f, clusters[1].GetComponent<ClusterManager>().clusterLight.intensity, 3);
        Assert.Equal(3f, clusters[2].GetComponent<ClusterManager>().clusterLight.intensity, 3);
        // The failing knock starts between 174.9 s and 175.1 s, shortly before the 180 s timer
        // runs out.
        EngineHost.Run(84.8f);
        Assert.False(knocking.isPlaying);
        EngineHost.Run(0.2f);
        Assert.True(knocking.isPlaying);
        Assert.Equal("knockingFailed", knocking.clip.name);

        HieroglyphSolutionModel solution = Painting();
        for (int i = 0; i < 3; i++)
        {
            Snap(solution.solution[i], i);
        }
        // Solving swaps in the looping completion knock and stops the clock.
        Assert.Equal("knockingComplete", knocking.clip.name);
        Assert.True(knocking.loop && knocking.isPlaying);
        Assert.False(clock.isPlaying);

        // Starting the water puzzle stops the knocking within 4.1 s and deactivates its object a
        // second later.
        EventManager.TriggerEvent(PuzzleEventTypes.PLAYER_STEPPED_ON_START_PUZZLE_SLAB, PuzzleTypes.WATER, player);
        EngineHost.Run(4.1f);
        Assert.False(knocking.isPlaying);
        EngineHost.Run(1f);
        Assert.False(knocking.gameObject.activeSelf);
    }
}
