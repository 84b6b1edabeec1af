/*
 * Runs the end of the game through the shared GameTest host. StartGame brings up the game scene,
 * PhotonHost spawns a partner avatar, and trigger messages stand for players walking through the
 * escape hallway or the final gate. Checks read the GameOverModel, the active scene's build index
 * and the animator triggers that EngineHost records, so each one depends on how much engine time
 * was run or stepped before it. Network play is faked with partner RPCs and with values fed to, or
 * read from, PhotonHost.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 38-40 on the GAME_SCENE and GAME_OVER builders: the escape, the shared countdown, retry and
/// exit; then the rules of the timer, the escape, the final gate, the wind and the endings.
/// </summary>
public class EndOfGameTests : GameTest
{
    /// <summary>
    /// Build indices compared against Scene to tell which scene is active.
    /// </summary>
    const int GameScene = (int)LoadingController.Scenes.GAME_SCENE, GameOver = (int)LoadingController.Scenes.GAME_OVER;
    static GameOverModel Model
    {
        // Looked up on each read, so it reflects the model after any scene change.
        get { return (GameOverModel)ModelManager.instance.GetModel(GameOverModel.ID); }
    }

    static int Scene
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    static GameObject PartnersAvatar()
    {
        // A second VrPlayer spawned through PhotonHost at the origin, standing in for the other
        // player's avatar in trigger checks.
        return PhotonHost.Instantiate("VrPlayer", Vector3.zero, Quaternion.identity);
    }

    static void Send(string target, string message, GameObject other)
    {
        // Finds the target by name and sends it the message with the other object's collider, as a
        // trigger contact delivers it.
        GameObject.Find(target).SendMessage(message, other.GetComponent<Collider>());
    }

    [Fact]
    public void Job38_EscapingAloneEndsTheGameWonWithTheOnePlayerOutro()
    {
        GameObject player = StartGame(2);
        List<object[]> achieved = Hear("ACHIEVEMENT_UNLOCKED");
        // Staying inside for 2.5 seconds and then leaving gives no ending.
        Send("EscapedHallwayTrigger", "OnTriggerEnter", player);
        EngineHost.Run(2.5f);
        Send("EscapedHallwayTrigger", "OnTriggerExit", player);
        EngineHost.Run(2f);
        Assert.Empty(achieved);

        GameObject partner = PartnersAvatar();
        Send("EscapedHallwayTrigger", "OnTriggerEnter", player);
        Send("EscapedHallwayTrigger", "OnTriggerEnter", partner);
        Send("EscapedHallwayTrigger", "OnTriggerExit", partner);
        // With the partner gone, the player stays alone: 2.9 seconds give nothing and 3.2 seconds
        // give the escaped-alone ending, so the wait ends between the two.
        EngineHost.Run(2.9f);
        Assert.Empty(achieved);
        EngineHost.Run(0.3f);
        Assert.Equal("ENDING_ESCAPED_ALONE", achieved.Single()[0]);
        Assert.Equal(GameOver, Scene);
        Assert.True(Model.PlayerWonGame());
        GameOverSceneController scene = Find<GameOverSceneController>();
        // The quit button holds the selection, and only the one-player panel shows.
        Assert.Equal(scene.quitButton, Find<EventSystem>().currentSelectedGameObject);
        Assert.False(scene.twoPlayerEscapedPanel.activeSelf || scene.restartFromCheckpointPanel.activeSelf);
        EndingController ending = scene.onePlayerEscapedPanel.GetComponent<EndingController>();
        Animator title = ending.gameTitle.GetComponent<Animator>();
        Assert.Equal("You made it out alone", ending.outroText.text);
        // The first outro line animates in at once and out 3.5 seconds later. The second line
        // follows a second after that, and the title comes in only after the second line has gone
        // out.
        Assert.Equal(new[] { "In" }, EngineHost.Triggers(ending.outroTextAnimator));
        EngineHost.Run(3.5f);
        Assert.Equal(new[] { "In", "Out" }, EngineHost.Triggers(ending.outroTextAnimator));
        EngineHost.Run(1f);
        Assert.Equal("Someone stayed behind", ending.outroText.text);
        Assert.Empty(EngineHost.Triggers(title));
        EngineHost.Run(4f);
        Assert.Equal(new[] { "In", "Out", "In", "Out" }, EngineHost.Triggers(ending.outroTextAnimator));
        Assert.Equal(new[] { "In" }, EngineHost.Triggers(title));
    }

    [Fact]
    public void Job39_TheCountdownRunningOutLosesTheGameWithTheCauseOfDeath()
    {
        GameObject player = StartGame(2);
        TimeBasedGameOver timer = Find<TimeBasedGameOver>();
        // A two-second chess timer leaves about one second after one second has run.
        Find<ChessPuzzleController>().puzzleTimeInSeconds = 2f;
        Send("ChessSlab", "OnTriggerEnter", player);
        EngineHost.Run(1f);
        Assert.InRange(timer.timeLeft, 0.9f, 1.1f);
        // After a water solve and two more seconds, the game scene is still active and the timer
        // reads 0.
        EventManager.TriggerEvent("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PuzzleTypes.WATER);
        EngineHost.Run(2f);
        Assert.Equal(GameScene, Scene);
        Assert.Equal(0f, timer.timeLeft);

        PhotonHost.streamed.Clear();
        EventManager.TriggerEvent("gotStartGameOverTimer", 2f, PuzzleTypes.CHESS);
        EngineHost.Run(1.9f);
        // Values streamed for the timer's view over 1.9 seconds: between 18 and 20 of them, each
        // no larger than the one before.
        float[] streamed = PhotonHost.streamed.Where(s => s.Key == timer.photonView.viewID).Select(s => (float)s.Value.Single()).ToArray();
        Assert.InRange(streamed.Length, 18, 20);
        Assert.Equal(streamed.OrderByDescending(t => t), streamed);
        Assert.Equal(GameScene, Scene);
        // The game ends only once the two seconds are up: a loss with the freeze cause, and the
        // retry button selected.
        EngineHost.Run(0.2f);
        Assert.Equal(GameOver, Scene);
        Assert.False(Model.PlayerWonGame());
        RetryFromCheckpointView retry = Find<RetryFromCheckpointView>();
        Assert.Equal("Froze to Death", retry.causeOfDeathText.text);
        Assert.Equal(retry.retryButton, Find<EventSystem>().currentSelectedGameObject);
    }

    [Fact]
    public void Job40_RetryTakesBothVotesAndQuitLeavesForTheMenu()
    {
        StartGame(2);
        Assert.True(PhotonHost.voiceConnected);
        PartnerSends(Find<GameSceneController>(), "GameOverRPC", false);
        EngineHost.Step(3);
        RetryFromCheckpointView retry = Find<RetryFromCheckpointView>();
        Button button = retry.retryButton.GetComponent<Button>();
        button.onClick.Invoke();
        // A second click from the same player adds no vote and sends no second
        // UpdateRetryFromCheckpoint.
        button.onClick.Invoke();
        Assert.Equal("Retry from Checkpoint (1/2)", retry.retryText.text);
        Assert.Single(PhotonHost.received, call => call.method == "UpdateRetryFromCheckpoint");
        // The partner's vote makes 2/2, drops voice and leaves the game scene active.
        PartnerSends(retry, "UpdateRetryFromCheckpoint");
        EngineHost.Step(2);
        Assert.Equal("Retry from Checkpoint (2/2)", retry.retryText.text);
        Assert.False(PhotonHost.voiceConnected);
        Assert.Equal(GameScene, Scene);

        // The cause is set before the second game over, so the quit path can be seen to clear it.
        Model.SetCauseOfDeath("Froze to Death");
        PartnerSends(Find<GameSceneController>(), "GameOverRPC", false);
        EngineHost.Step(3);
        Find<GameOverSceneController>().quitButton.GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(3);
        // Quitting leaves the room for the main menu and clears the cause of death, but keeps
        // checkpoint 2.
        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, Scene);
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal("", Model.GetCauseOfDeath());
        Assert.Equal(2, Model.GetLastReachedCheckpoint());
    }

    [Fact]
    public void Timer_AsClientFollowsTheMastersStreamAndExpiresAtZero()
    {
        // On this side the start event alone does not count down: timeLeft is still 5 after a
        // second.
        StartGame(2, 0, false, false);
        List<object[]> expired = Hear(GameOverTimerEventTypes.GAMEOVER_TIMER_EXPIRED);
        TimeBasedGameOver timer = Find<TimeBasedGameOver>();
        EventManager.TriggerEvent("gotStartGameOverTimer", 5f, PuzzleTypes.CHESS);
        EngineHost.Run(1f);
        Assert.Equal(5f, timer.timeLeft);
        // Each serialized value becomes timeLeft on the next step. Only 0 raises the expiry, once,
        // and nothing is streamed from here for the timer's view.
        PhotonHost.Serialize(timer.photonView.viewID, 0.5f);
        EngineHost.Step();
        Assert.Equal(0.5f, timer.timeLeft);
        Assert.Empty(expired);
        PhotonHost.Serialize(timer.photonView.viewID, 0f);
        EngineHost.Step(2);
        Assert.Single(expired);
        Assert.DoesNotContain(PhotonHost.streamed, s => s.Key == timer.photonView.viewID);
    }

    [Fact]
    public void Escape_OnlyPlayersCountLeavingCancelsAndTwoInsideShowTheTwoPlayerEnding()
    {
        GameObject player = StartGame(2);
        GameObject partner = PartnersAvatar();
        List<object[]> achieved = Hear("ACHIEVEMENT_UNLOCKED");
        GameObject crate = new GameObject("Crate");
        crate.AddComponent<BoxCollider>();
        // A crate inside for 3.5 seconds triggers nothing, because only players count.
        Send("EscapedHallwayTrigger", "OnTriggerEnter", crate);
        EngineHost.Run(3.5f);
        Send("EscapedHallwayTrigger", "OnTriggerEnter", player);
        Send("EscapedHallwayTrigger", "OnTriggerEnter", partner);
        EngineHost.Run(1f);
        // Both players leaving after a second cancels the wait, so the next 3.5 seconds change
        // nothing.
        Send("EscapedHallwayTrigger", "OnTriggerExit", player);
        Send("EscapedHallwayTrigger", "OnTriggerExit", partner);
        EngineHost.Run(3.5f);
        Assert.Empty(achieved);
        Assert.Equal(GameScene, Scene);

        Send("EscapedHallwayTrigger", "OnTriggerEnter", player);
        Send("EscapedHallwayTrigger", "OnTriggerEnter", partner);
        // Both players inside for 3.5 seconds give the stayed-behind ending, with two players
        // escaped and the two-player panel shown.
        EngineHost.Run(3.5f);
        Assert.Equal("ENDING_STAYED_BEHIND", achieved.Single()[0]);
        Assert.Equal(GameOver, Scene);
        Assert.Equal(2, Model.GetAmountOfPlayersEscaped());
        GameOverSceneController scene = Find<GameOverSceneController>();
        Assert.True(scene.twoPlayerEscapedPanel.activeSelf);
        Assert.False(scene.onePlayerEscapedPanel.activeSelf);
    }

    [Fact]
    public void FinalGate_OpensForAPlayerStaysOpenWhileOneRemainsAndClosesAfterTheLast()
    {
        GameObject player = StartGame(2);
        GameObject partner = PartnersAvatar();
        GameObject crate = new GameObject("Crate");
        crate.AddComponent<BoxCollider>();
        DropGateView gate = GameObject.Find("FinalGate").GetComponent<DropGateView>();
        // A crate does not open the gate; the first player does.
        Send("FinalDoorOpenTrigger", "OnTriggerEnter", crate);
        Assert.False(gate.isOpen);
        Send("FinalDoorOpenTrigger", "OnTriggerEnter", player);
        Send("FinalDoorOpenTrigger", "OnTriggerEnter", partner);
        Assert.True(gate.isOpen);
        // While the partner is still inside, the gate stays open and reaches its open position.
        Send("FinalDoorOpenTrigger", "OnTriggerExit", player);
        EngineHost.Run(2.5f);
        Assert.True(gate.isOpen);
        Assert.Equal(gate.openPosition.position, gate.transform.position);
        // The last exit closes the gate at once with the close sound; 2.5 seconds later it is at
        // its close position.
        Send("FinalDoorOpenTrigger", "OnTriggerExit", partner);
        Assert.False(gate.isOpen);
        Assert.Equal(gate.gateCloseSound, gate.GetComponent<AudioSource>().clip);
        EngineHost.Run(2.5f);
        Assert.Equal(gate.closePosition.position, gate.transform.position);
    }

    [Fact]
    public void Wind_OnlyTheTheaterSolveStartsTheStormAndTheEffectsVolumeSetsIt()
    {
        StartGame(2);
        FinalHallwayWindController wind = Find<FinalHallwayWindController>();
        // A water solve leaves the storm off; only a theater solve starts the snowstorm and the
        // looping wind clip.
        EventManager.TriggerEvent("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PuzzleTypes.WATER);
        Assert.False(wind.snowstorm.activeSelf || wind.windSource.isPlaying);
        EventManager.TriggerEvent("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PuzzleTypes.THEATER);
        Assert.True(wind.snowstorm.activeSelf && wind.windSource.isPlaying && wind.windSource.loop);
        Assert.Equal(wind.windClip, wind.windSource.clip);
        EngineHost.Run(1.5f);
        // The volume rises over time: 0.1 to 0.15 after 1.5 seconds and 0.25 after 3.1. An effects
        // volume change then sets it directly, here to 0.6.
        Assert.InRange(wind.windSource.volume, 0.1f, 0.15f);
        EngineHost.Run(1.6f);
        Assert.Equal(0.25f, wind.windSource.volume);
        EventManager.TriggerEvent("optionsSFXVolumeChanged", 0.6f);
        Assert.Equal(0.6f, wind.windSource.volume);
    }

    [Fact]
    public void Ending_WithNoLinesShowsTheTitleAtOnce()
    {
        // Loads the game-over scene on its own, with no game played before it.
        Boot();
        SceneManager.LoadScene(GameOver);
        EngineHost.Step(2);
        EndingController ending = Find<GameOverSceneController>().twoPlayerEscapedPanel.GetComponent<EndingController>();
        // With no outro lines, activating the panel brings the title in at once and never triggers
        // the outro text.
        ending.textSequence.lines = new OutroTextDelayModel[0];
        ending.gameObject.SetActive(true);
        Assert.Equal(new[] { "In" }, EngineHost.Triggers(ending.gameTitle.GetComponent<Animator>()));
        Assert.Empty(EngineHost.Triggers(ending.outroTextAnimator));
    }
}
