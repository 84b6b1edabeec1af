/*
 * Drives the chess room through the shared GameTest host, acting as the VR player would: using
 * pieces and tiles, sending crank trigger messages, shooting the barometer and snapping the film
 * roll. Most helpers then run or step engine time, so timed effects have landed before the next
 * check. EnterGame must come first in every test, because it records the events that Heard counts.
 * Each test follows one rule of the room: the full chain from power to film to solve, piece moves,
 * resets after a wrong move, the barometer, the cranks, shared generator power and the freeze
 * timer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using VRTK;
using Xunit;

/// <summary>The chess room of GAME_SCENE, both players in the room, this one ROLE_ONE. The board's
/// line: white pawn 75-55, black bishop 33-44, the pawn takes on 44.</summary>
public class ChessTests : GameTest
{
    /// <summary>
    /// Maps an event name to the argument lists Hear returns for it. It is filled only in
    /// EnterGame, so any name left out of that list makes the lookup in Heard throw.
    /// </summary>
    readonly Dictionary<string, List<object[]>> heard = new Dictionary<string, List<object[]>>();

    /// <summary>The master of a room with the other player in, at the chess checkpoint: the game
    /// scene loads, the other player says it is ready, this player spawns.</summary>
    void EnterGame()
    {
        StartGame((int)SpawnPointView.CHECKPOINTS.TWO, (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE);
        EngineHost.Run(1f);
        foreach (string name in new[] { "PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", "PUZZLE_EVENT_PLAYER_FAILS", "ACHIEVEMENT_UNLOCKED", "PUZZLE_EVENT_PUZZLE_PERFECT_PLAY_STATUS", "CHESS_PUZZLE_GENERATOR_BAROMETER_COMPLETED", "CHESS_PUZZLE_PLAY_FILM_PROJECTOR", "CHESS_PUZZLE_STOP_FILM_PROJECTOR", "gotStartGameOverTimer", "gameGameOver" })
        {
            heard[name] = Hear(name);
        }
    }

    int Heard(params object[] ev)
    {
        // Counts the heard events whose leading arguments equal the ones given after the name,
        // ignoring any extra arguments; a null argument list counts as empty. With just a name,
        // Take(0) and Skip(1) are both empty, so every occurrence counts.
        // Heard("ACHIEVEMENT_UNLOCKED", X) counts only the unlocks whose first argument is X.
        return heard[(string)ev[0]].Count(args => (args ?? new object[0]).Take(ev.Length - 1).SequenceEqual(ev.Skip(1)));
    }

    static void Use(Component part)
    {
        // Starts using the part's interactable as the controller does, then runs one engine step
        // so the reaction lands before the caller checks it.
        part.GetComponent<VRTK_InteractableObject>().StartUsing();
        EngineHost.Step();
    }

    static ChessBoardTileView Tile(int square)
    {
        // Squares are two digits, row then column, so square 75 is the object ChessTile75.
        return Named("ChessTile" + square).GetComponent<ChessBoardTileView>();
    }

    static void Move(int from, int to)
    {
        // Selects the piece on the source tile, uses the target tile, then lets one second of
        // engine time pass before the next move.
        Use(Tile(from).currentPiece);
        Use(Tile(to));
        EngineHost.Run(1f);
    }

    static void PlayLine()
    {
        Move(75, 55);
        Move(33, 44);
        Move(55, 44);
    }

    /// <summary>The highlighted tiles in board order, an attack marked x.</summary>
    static string Lit()
    {
        // Orders tiles by row*10+column, which matches the printed two-digit squares. A tile in
        // the attack colour gets an x, so a capture on 55 reads "x55". The row and column are
        // joined as text after a string, giving "55" and not 10.
        return string.Join(" ", Object.FindObjectsOfType<ChessBoardTileView>().Where(t => t.IsInteractable()).OrderBy(t => t.row * 10 + t.column)
            .Select(t => (t.GetComponent<Renderer>().material.color.Equals(t.attackColor) ? "x" : "") + t.row + t.column));
    }

    void StepOnSlab()
    {
        Touch("ChessSlab", LocalPlayer());
    }

    static void Laps(string crank, int laps, bool right = true)
    {
        Collider handle = Named(crank).GetComponent<Collider>();
        for (int i = 0; i < laps * 4; i++)
        {
            // One lap is four index triggers a quarter turn apart. To the right they are 0, 90,
            // 180, 270; to the left 270, 180, 90, 0, so Laps(crank, 1, false) sends
            // GeneratorHandleIndex270 first. Every trigger arrives within one frame, with a single
            // step afterwards.
            Named(crank + "Index" + (right ? i % 4 : 3 - i % 4) * 90).SendMessage("OnTriggerEnter", handle);
        }
        EngineHost.Step();
    }

    /// <summary>Barometer shots, each past the lock of the one before, while the meter runs.</summary>
    static void Shoot(int shots)
    {
        for (int i = 0; i < shots; i++)
        {
            // 1.1 seconds pass before each shot, so three shots take 3.3 seconds of engine time.
            EngineHost.Run(1.1f);
            Use(Named("Barometer").transform);
        }
    }

    static int Lamps()
    {
        // Counts BarometerLamp1 to BarometerLamp3 by their own active flag, so the result runs
        // from 0 to 3.
        return Enumerable.Range(1, 3).Count(i => Named("BarometerLamps").transform.Find("BarometerLamp" + i).gameObject.activeSelf);
    }

    static string GeneratorClip()
    {
        // Null while the generator's source has no clip, which is how a generator that never
        // started reads.
        return Named("Generator").GetComponent<AudioSource>().clip?.name;
    }

    static void SnapRoll()
    {
        // Calls the slot's snap handler directly with the film roll; no engine step follows.
        Named("FilmRollSlot").GetComponent<VR_FilmRollSlotView>().OnObjectSnappedToDropZone(new SnapDropZoneEventArgs { snappedObject = Named("FilmRoll") });
    }

    static void Play()
    {
        Use(Named("ProjectorPlayButton").transform);
    }

    static void OtherPlayerTogglesGenerator(bool on)
    {
        // Delivers ToggleGeneratorRPC with the flag to the generator's photon view, the way a call
        // from the other player arrives, then steps once.
        PhotonHost.SendRpc(Named("Generator").GetPhotonView().viewID, "ToggleGeneratorRPC", on);
        EngineHost.Step();
    }

    static int SentToOther(string method, params object[] args)
    {
        // Matches the arguments exactly: with none given, only calls sent with no arguments count,
        // unlike the prefix match in Heard.
        return PhotonHost.received.Count(rpc => rpc.method == method && rpc.args.SequenceEqual(args));
    }

    static bool ProjectorLit()
    {
        return Named("FilmProjector").transform.Find("ProjectorLight").gameObject.activeSelf;
    }

    [Fact]
    public void Job35PowerTheGeneratorPlayTheFilmAndPlayItsMoves()
    {
        // The first use of the barometer comes before the three shots that light all three lamps.
        // Three right laps of the generator crank then send power to the other player once.
        EnterGame();
        StepOnSlab();
        Use(Named("Barometer").transform);
        Shoot(3);
        Assert.Equal(3, Lamps());
        Laps("GeneratorHandle", 3);
        Assert.Equal(1, SentToOther("ToggleGeneratorRPC", true));

        SnapRoll();
        // Playing with a roll in but an uncranked projector raises nothing; the three projector
        // laps are what let the second Play through.
        Play();
        Assert.Equal(0, Heard("CHESS_PUZZLE_PLAY_FILM_PROJECTOR"));
        Laps("ProjectorHandle", 3);
        Play();
        FilmScreenVideoView screen = Named("FilmScreen").GetComponent<FilmScreenVideoView>();
        EngineHost.Run(1f);
        Assert.True(screen.videoScreen.enabled && ProjectorLit());
        // One second after Play, the screen shows one of frames 20 to 29. After 1.5 seconds more,
        // the film has stopped, and the screen and projector are off.
        Assert.Contains(screen.videoScreen.texture, screen.imageSequence.Skip(20).Take(10));
        EngineHost.Run(1.5f);
        Assert.Equal(1, Heard("CHESS_PUZZLE_STOP_FILM_PROJECTOR"));
        Assert.False(screen.videoScreen.enabled || ProjectorLit());

        // With the film seen, the line solves the puzzle, unlocks the exit door, tells the other
        // player once and grants both the roam and the perfect-play achievements.
        PlayLine();
        Assert.Equal(1, Heard("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PuzzleTypes.CHESS));
        Assert.False(Named("ChessExitDoor").GetComponent<DoorView>().doorIsLocked);
        Assert.Equal(1, SentToOther("OnSolutionCorrectRPC"));
        Assert.Equal(1, Heard("ACHIEVEMENT_UNLOCKED", AchievementTypes.CHESS_PUZZLE_ROAM));
        Assert.Equal(1, Heard("ACHIEVEMENT_UNLOCKED", AchievementTypes.PERFECT_PLAY_CHESS_PUZZLE));
    }

    [Fact]
    public void EachPieceLightsItsMovesOnlyTheSideToMoveSelectsAndACaptureSinks()
    {
        EnterGame();
        StepOnSlab();
        // Each piece lights its own squares. Using black's piece on 18 while white is to move
        // leaves the earlier set, "76 86", lit.
        Use(Tile(84).currentPiece);
        Assert.Equal("51 62 73 81 82 83", Lit());
        Use(Tile(77).currentPiece);
        Assert.Equal("56 58 65", Lit());
        Use(Tile(85).currentPiece);
        Assert.Equal("76 86", Lit());
        Use(Tile(18).currentPiece);
        Assert.Equal("76 86", Lit());
        Use(Tile(75).currentPiece);
        Assert.Equal("55 65", Lit());
        // Moving the 75 pawn to 55 hands the move to black, so that pawn now lights nothing.
        Use(Tile(55));
        EngineHost.Run(1f);

        Use(Tile(55).currentPiece);
        Assert.Equal("", Lit());
        Use(Tile(18).currentPiece);
        Assert.Equal("16 17 28 38 48 58 68 78 88", Lit());
        ChessPiece bishop = Tile(33).currentPiece;
        Use(bishop);
        // The bishop sees the pawn on 55 as an attack. Once the bishop is on 44, the pawn can take
        // it (x44) or step to 45.
        Assert.Equal("11 22 24 42 44 51 x55", Lit());
        Use(Tile(44));
        EngineHost.Run(1f);
        Use(Tile(55).currentPiece);
        Assert.Equal("x44 45", Lit());
        Use(Tile(44));
        EngineHost.Run(1f);
        // The captured bishop sinks to a height of -1.5, checked to three decimals. The pawn on 44
        // keeps its starting-square name, ChessPieceP75.
        Assert.Equal(-1.5f, bishop.transform.position.y, 3);
        Assert.Equal("ChessPieceP75", Tile(44).currentPiece.name);
    }

    [Fact]
    public void ChecksWaitForTheirMoveARightBoardSolvesAWrongOneResetsToWhite()
    {
        EnterGame();
        StepOnSlab();
        // A white move off the line raises no failure until black has answered. Then the board
        // resets: the bishop is back on 33, 64 is empty and the pawn stands on 74 again.
        Move(74, 64);
        Assert.Equal(0, Heard("PUZZLE_EVENT_PLAYER_FAILS"));
        Move(33, 44);
        Assert.Equal(1, Heard("PUZZLE_EVENT_PLAYER_FAILS", PuzzleTypes.CHESS));
        Assert.Equal("ChessPieceb33", Tile(33).currentPiece.name);
        Assert.Null(Tile(64).currentPiece);
        Assert.Equal(Tile(74).transform.position.z, Tile(74).currentPiece.transform.position.z);

        // Two right moves followed by a wrong one fail a second time. After the reset, black
        // cannot select and white's pawn on 75 lights its moves again.
        Move(75, 55);
        Move(33, 44);
        Move(74, 64);
        Assert.Equal(2, Heard("PUZZLE_EVENT_PLAYER_FAILS", PuzzleTypes.CHESS));
        Use(Tile(18).currentPiece);
        Assert.Equal("", Lit());
        Use(Tile(75).currentPiece);
        Assert.Equal("55 65", Lit());
        // The pawn is used a second time before PlayLine, whose first move starts from that same
        // pawn.
        Use(Tile(75).currentPiece);

        PlayLine();
        Assert.Equal(1, Heard("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PuzzleTypes.CHESS));
        // A solve after failures reports imperfect play and withholds the perfect-play
        // achievement. After the solve, the freeze timer's expiry ends nothing.
        Assert.Equal(1, Heard("PUZZLE_EVENT_PUZZLE_PERFECT_PLAY_STATUS", false));
        Assert.Equal(0, Heard("ACHIEVEMENT_UNLOCKED", AchievementTypes.PERFECT_PLAY_CHESS_PUZZLE));
        EventManager.TriggerEvent("gotGameOverTimerExpired");
        Assert.Equal(0, Heard("gameGameOver"));
    }

    [Fact]
    public void BarometerHitsLightAndMissesUnlightLampsTillAllLitEnableTheCrank()
    {
        EnterGame();
        Use(Named("Barometer").transform);
        Shoot(2);
        BarometerSolutionModel solution = Object.FindObjectOfType<BarometerSolutionModel>();
        // The first two hits lit two lamps. The shot taken under this inverted window misses, and
        // after it and the next use, one lamp is left.
        solution.pointerRotationMin = 10f;
        solution.pointerRotationMax = -10f;
        Shoot(1);
        Use(Named("Barometer").transform);
        Assert.Equal(1, Lamps());
        solution.pointerRotationMin = -60f;
        solution.pointerRotationMax = 60f;
        Shoot(1);
        // With only two lamps lit, cranking neither completes the barometer nor starts the
        // generator sound.
        Laps("GeneratorHandle", 3);
        Assert.Equal(0, Heard("CHESS_PUZZLE_GENERATOR_BAROMETER_COMPLETED"));
        Assert.Null(GeneratorClip());
        Shoot(1);
        Assert.Equal(3, Lamps());
        Assert.Equal(1, Heard("CHESS_PUZZLE_GENERATOR_BAROMETER_COMPLETED"));
        Laps("GeneratorHandle", 3);
        // The third lamp completes the barometer once, and only then do three laps start the
        // generator warming up.
        Assert.Equal("generatorWarmingUp", GeneratorClip());
    }

    [Fact]
    public void CranksCountRightLapsInARowOnlyWhenEnabledOrWithARollPlaced()
    {
        EnterGame();
        Use(Named("Barometer").transform);
        Shoot(3);
        // Two right laps, one left lap and two more right laps leave the generator humming,
        // because the left lap breaks the run. The sixth lap makes three right laps in a row.
        Laps("GeneratorHandle", 2);
        Laps("GeneratorHandle", 1, false);
        Laps("GeneratorHandle", 2);
        Assert.Equal("generatorHumming", GeneratorClip());
        Laps("GeneratorHandle", 1);
        Assert.Equal("generatorWarmingUp", GeneratorClip());

        // Laps cranked before the roll is placed do not count; the same three laps after SnapRoll
        // let Play through.
        Laps("ProjectorHandle", 3);
        SnapRoll();
        Play();
        Assert.Equal(0, Heard("CHESS_PUZZLE_PLAY_FILM_PROJECTOR"));
        Laps("ProjectorHandle", 3);
        Play();
        Assert.Equal(1, Heard("CHESS_PUZZLE_PLAY_FILM_PROJECTOR"));
    }

    [Fact]
    public void TheOtherPlayersPowerRunsHereAndTheFilmNeedsPowerARollAndNoFilmRunning()
    {
        EnterGame();
        SnapRoll();
        Laps("ProjectorHandle", 3);
        Play();
        Assert.Equal(0, Heard("CHESS_PUZZLE_PLAY_FILM_PROJECTOR"));
        // Power from the other player sets the snow's wind to 10 and warms the generator up, which
        // is on after 3.1 seconds. A second Play while the film runs raises no new start.
        OtherPlayerTogglesGenerator(true);
        Assert.Equal(10f, Named("Snow").GetComponent<WindZone>().windMain);
        Assert.Equal("generatorWarmingUp", GeneratorClip());
        EngineHost.Run(3.1f);
        Assert.Equal("generatorOn", GeneratorClip());
        Play();
        Play();
        Assert.Equal(1, Heard("CHESS_PUZZLE_PLAY_FILM_PROJECTOR"));

        // When the other player turns power off, the film stops, the projector goes dark and the
        // generator drops to humming. Play then raises nothing until local cranking restores power
        // and the projector is cranked again.
        OtherPlayerTogglesGenerator(false);
        Assert.Equal(1, Heard("CHESS_PUZZLE_STOP_FILM_PROJECTOR"));
        Assert.False(ProjectorLit());
        Assert.Equal("generatorHumming", GeneratorClip());
        Play();
        Assert.Equal(1, Heard("CHESS_PUZZLE_PLAY_FILM_PROJECTOR"));
        Laps("GeneratorHandle", 3);
        Assert.Equal("generatorWarmingUp", GeneratorClip());
        EngineHost.Run(3.1f);
        Laps("ProjectorHandle", 3);
        Play();
        EngineHost.Run(1f);
        FilmScreenVideoView screen = Named("FilmScreen").GetComponent<FilmScreenVideoView>();
        Assert.Contains(screen.videoScreen.texture, screen.imageSequence.Skip(20).Take(10));
    }

    [Fact]
    public void TheSlabStartsTheFreezeWhoseEndBeforeTheSolveEndsTheGame()
    {
        EnterGame();
        StepOnSlab();
        // The slab starts a 600-second chess freeze timer, locks the room door, shows the frost
        // for the same time and sets the cause of death.
        Assert.Equal(1, Heard("gotStartGameOverTimer", 600f, PuzzleTypes.CHESS));
        Assert.True(Named("ChessRoomDoor").GetComponent<DoorView>().doorIsLocked);
        FrostEffect frost = Object.FindObjectOfType<FrostEffect>();
        Assert.True(frost.effectOn);
        Assert.Equal(600f, frost.seconds);
        Assert.Equal("Froze to Death", ((GameOverModel)ModelManager.instance.GetModel(GameOverModel.ID)).GetCauseOfDeath());
        // Reaching the exit trigger clears the frost. A later expiry then ends the game with
        // false.
        Named("ChessExitTrigger").SendMessage("OnTriggerEnter", LocalPlayer().GetComponent<Collider>());
        Assert.False(frost.effectOn);
        EventManager.TriggerEvent("gotGameOverTimerExpired");
        Assert.Equal(1, Heard("gameGameOver", false));
    }
}
