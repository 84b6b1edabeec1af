/*
 * Drives the voice-chat features end to end: voice objects in a lobby room and in the game, the
 * calibration screen, walkie-talkie push-to-talk and microphone choice. The helpers act the way a
 * player does. OpenCalibration clicks through the menus, and Grab and Talk use the left
 * controller's VRTK components on a spawned walkie and then step one frame so the assertions see
 * the result. Mine keeps only components whose PhotonView is locally owned, which separates the
 * player's own voice object from one the partner side creates. The partner is played by
 * PhotonHost.Instantiate and SendRpc, each followed by a Step before anything is checked. The
 * micUpdates list is shared by every test and read at the end of the microphone checks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using VRTK;
using Xunit;

/// <summary>Jobs 20-22: the room's voice object, calibration from the options, walkie-talkie
/// push-to-talk; the partner played through the Photon host side.</summary>
public class VoiceTests : GameTest
{
    /// <summary>
    /// Records MICROPHONE_UPDATED events from construction onward; Job21 expects it empty, and the
    /// microphone test expects exactly one entry.
    /// </summary>
    readonly List<object[]> micUpdates;

    public VoiceTests()
    {
        // Subscribes in the constructor, before any test calls Boot, so events raised during
        // startup are recorded too.
        micUpdates = Hear(OptionEventTypes.MICROPHONE_UPDATED);
    }

    /// <summary>
    /// Clicks Options, Audio and Calibrate in that order, then returns the calibration controller
    /// that the last click brings up.
    /// </summary>
    static VoiceCalibrationController OpenCalibration()
    {
        Click("OptionsButton", 1);
        Click("AudioButton", 1);
        Click("CalibrateButton", 1);
        return Find<VoiceCalibrationController>();
    }

    /// <summary>
    /// Every T found must sit on an object with a PhotonView, because GetComponent is dereferenced
    /// without a check; the tests call Single() on the result because they expect exactly one
    /// locally owned voice object.
    /// </summary>
    static IEnumerable<T> Mine<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.GetComponent<PhotonView>().isMine);
    }

    /// <summary>
    /// The tests use index 0 for the walkie the local player grabs and index 1 for the one the
    /// partner claims.
    /// </summary>
    static WalkieTalkie Walkie(int i)
    {
        return Find<SpawnController>().walkieTalkies[i];
    }

    /// <summary>
    /// Sets touchedObject directly, so no collider contact is needed before AttemptGrab; the Step
    /// lets the pickup register before the hand is queried.
    /// </summary>
    static void Grab(int i)
    {
        VRTK_InteractGrab grab = GameObject.Find("LeftController").GetComponent<VRTK_InteractGrab>();
        grab.touchedObject = Walkie(i).gameObject;
        grab.AttemptGrab();
        EngineHost.Step();
    }

    /// <summary>
    /// Starts or stops use with the left controller's VRTK_InteractUse; both branches are followed
    /// by a single Step, so a caller asserts right after one frame.
    /// </summary>
    static void Talk(int i, bool on)
    {
        VRTK_InteractUse use = GameObject.Find("LeftController").GetComponent<VRTK_InteractUse>();
        if (on)
        {
            Walkie(i).GetComponent<VR_WalkieTalkie>().StartUsing(use);
        }
        else
        {
            Walkie(i).GetComponent<VR_WalkieTalkie>().StopUsing(use);
        }
        EngineHost.Step();
    }

    [Fact]
    public void Job20_ARoomMadeInTheLobbyGetsAnOwnTransmittingVoiceAndTheGameAnotherAtVolumeZero()
    {
        Boot();
        // The lobby phase ends in a room named Voice whose voice object is owned locally,
        // connected and transmitting.
        Click("StartGameButton", 1);
        EngineHost.Run(2.1f);
        Click("CreateRoom", 1);
        Find<RoomCreationSystem>().roomNameInputField.text = "Voice";
        Click("Confirm", 3);
        Assert.True(PhotonNetwork.inRoom);
        PhotonVoiceController voice = Find<PhotonVoiceController>();
        Assert.True(voice.photonView.isMine);
        Assert.True(PhotonHost.voiceConnected);
        Assert.True(voice.GetComponent<PhotonVoiceRecorder>().Transmit);

        // The host side joins before the game scene loads; after three steps the creator object is
        // gone by name and its singleton is expected to live on the Managers object.
        PhotonHost.JoinRoom();
        PhotonNetwork.LoadLevel((int)LoadingController.Scenes.GAME_SCENE);
        EngineHost.Step(3);
        Assert.Null(GameObject.Find("PhotonVoiceCreator"));
        Assert.Equal("Managers", PhotonVoiceCreator.instance.name);
        // Once the host reports ready, the game's own voice object transmits but plays at volume 0
        // until a walkie is opened.
        PhotonHost.SendRpc(Find<GameSceneController>().photonView.viewID, "SendReadyStatusToMaster");
        EngineHost.Step(3);
        voice = Mine<PhotonVoiceController>().Single();
        Assert.True(voice.GetComponent<PhotonVoiceRecorder>().Transmit);
        Assert.Equal(0f, voice.GetComponent<AudioSource>().volume);
        Assert.True(PhotonHost.voiceConnected);
    }

    [Fact]
    public void Job21_CalibrateInTheOptionsTestsInAHiddenRoomAndLeavesIt()
    {
        Boot();
        Assert.True(PhotonNetwork.insideLobby);
        VoiceCalibrationController calibration = OpenCalibration();
        // Timeline: after two steps the hidden room exists and the timer reads 5 with no
        // calibration yet; after 1 s it reads 4 and calibration is running; at 5.5 s it reads Test
        // Completed!; at 6 s the room and one recorder remain; at 7 s the panel is closed, the
        // room is left and focus returns to CalibrateButton.
        EngineHost.Step(2);
        Assert.True(PhotonNetwork.inRoom);
        Assert.False(PhotonNetwork.room.visible);
        Assert.Equal("Time Left: 5", calibration.timer.text);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<PhotonVoiceRecorder>(), r => r.VoiceDetectorCalibrating);
        EngineHost.Run(1f);
        Assert.Equal("Time Left: 4", calibration.timer.text);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<PhotonVoiceRecorder>(), r => r.VoiceDetectorCalibrating);
        EngineHost.Run(4.5f);
        Assert.Equal("Test Completed!", calibration.timer.text);
        EngineHost.Run(0.5f);
        Assert.True(PhotonNetwork.inRoom);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PhotonVoiceRecorder>());
        EngineHost.Run(1f);
        Assert.False(calibration.gameObject.activeSelf);
        Assert.False(PhotonNetwork.inRoom);
        Assert.False(Find<PhotonVoiceRecorder>());
        Assert.Equal("CalibrateButton", Find<EventSystem>().currentSelectedGameObject.name);

        // With Mic chosen before entering the game, emptying the device list afterwards leaves the
        // choice as Mic and raises no MICROPHONE_UPDATED event.
        EngineHost.microphones.Add("Mic");
        PhotonVoiceNetwork.MicrophoneDevice = "Mic";
        Click("ExitMenuButton", 2);
        EnterGame(1);
        EngineHost.microphones.Clear();
        EngineHost.Run(1f);
        Assert.Equal("Mic", PhotonVoiceNetwork.MicrophoneDevice);
        Assert.Empty(micUpdates);
    }

    [Fact]
    public void Job22_AGrabbedWalkieOpensAndClosesTheOwnVoiceAndThePartnersOpenIsHeard()
    {
        Boot();
        // The options volume of 0.7 is the level both the own speaker and the partner's reach when
        // opened.
        Options().SetVoiceChatVolume(0.7f);
        GameObject player = EnterGame(1);
        PhotonVoiceController voice = Mine<PhotonVoiceController>().Single();
        AudioSource speaker = voice.GetComponent<AudioSource>();
        Light light = Walkie(0).walkietalkieLight;
        // Talking before the walkie is held changes nothing: the volume stays 0 and
        // FirstWalkieTalkieOpened is not sent.
        Talk(0, true);
        Assert.Equal(0f, speaker.volume);
        Assert.Equal(0, Sent("FirstWalkieTalkieOpened"));

        Grab(0);
        PlayerLeftHand hand = player.GetComponentInChildren<PlayerLeftHand>();
        Assert.Same(Walkie(0), hand.GetPickup());
        Talk(0, false);
        EngineHost.Run(1f);
        Assert.Equal(0f, light.intensity);

        // Opening while holding gives volume 0.7, transmission, light 8 and one RPC; closing turns
        // transmission, volume and light back off.
        Talk(0, true);
        Assert.Equal(0.7f, speaker.volume);
        Assert.True(voice.GetComponent<PhotonVoiceRecorder>().Transmit);
        Assert.Equal(8f, light.intensity);
        Assert.Equal(1, Sent("FirstWalkieTalkieOpened"));
        Talk(0, false);
        Assert.False(voice.GetComponent<PhotonVoiceRecorder>().Transmit);
        Assert.Equal(0f, speaker.volume);
        Assert.Equal(0f, light.intensity);

        // The partner's voice object, opened by RPC, plays at the local options volume of 0.7.
        GameObject theirs = PhotonHost.Instantiate("PhotonVoicePrefab", Vector3.zero, Quaternion.identity);
        EngineHost.Step();
        PhotonHost.SendRpc(theirs.GetComponent<PhotonView>().viewID, "FirstWalkieTalkieOpened");
        EngineHost.Step();
        Assert.Equal(0.7f, theirs.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void APickupCountsOnlyForItsOwnerOrViewElseOpenAndCloseAreIgnored()
    {
        StartGame(1);
        // The partner claims walkie 1 through OnInteractionRPC with its own view id, so the local
        // player holds nothing when walkie 0 is used.
        GameObject partner = PhotonHost.Instantiate("VrPlayer", Vector3.zero, Quaternion.identity);
        PhotonHost.Instantiate("PhotonVoicePrefab", Vector3.zero, Quaternion.identity);
        EngineHost.Step();
        PhotonHost.SendRpc(Walkie(1).photonView.viewID, "OnInteractionRPC", partner.GetComponent<PhotonView>().viewID);
        EngineHost.Step();
        Assert.True(partner.GetComponent<PlayerController>().leftHand.HasPickup());

        Talk(0, true);
        Talk(0, false);
        // None of the four first-walkie open or close RPCs are sent, and transmission is left as
        // it was.
        Assert.Equal(0, Sent("FirstWalkieTalkieOpened") + Sent("OnWalkieTalkieOpenRPC") + Sent("FirstWalkieTalkieClosed") + Sent("OnWalkieTalkieCloseRPC"));
        Assert.True(Mine<PhotonVoiceController>().Single().GetComponent<PhotonVoiceRecorder>().Transmit);
        Assert.Equal(new[] { 1, 1 }, new[] { Sent("SecondWalkieTalkieOpened"), Sent("OnSecondWalkieOpenRPC") });
    }

    [Fact]
    public void WhileThePartnerTalksMyOpenStaysSilentInBothControllersTillTheyClose()
    {
        Boot();
        Options().SetVoiceChatVolume(0.7f);
        GameObject player = EnterGame(1);
        Grab(0);
        // The first view is the locally owned PhotonVoiceController and the second the player's
        // VoiceController; both must stay silent and both must recover.
        PhotonView[] views = { Mine<PhotonVoiceController>().Single().photonView, player.GetComponentInChildren<VoiceController>().photonView };
        PhotonHost.SendRpc(views[0].viewID, "SecondWalkieTalkieOpened");
        PhotonHost.SendRpc(views[1].viewID, "OnSecondWalkieOpenRPC");
        EngineHost.Step();
        Talk(0, true);
        Assert.All(views, v => Assert.Equal(0f, v.GetComponent<AudioSource>().volume));
        Assert.All(views, v => Assert.True(v.GetComponent<PhotonVoiceRecorder>().Transmit));

        PhotonHost.SendRpc(views[0].viewID, "SecondWalkieTalkieClosed");
        PhotonHost.SendRpc(views[1].viewID, "OnSecondWalkieCloseRPC");
        EngineHost.Step();
        Assert.All(views, v => Assert.Equal(0.7f, v.GetComponent<AudioSource>().volume));
    }

    [Fact]
    public void MicrophonesListPickAndStoreAndOnlyTheGameTakesTheFirstOnACountChange()
    {
        // The list grows from two to three devices after the game starts; the expected choice is
        // still Mic A, with exactly one update event recorded.
        EngineHost.microphones.AddRange(new[] { "Mic A", "Mic B" });
        StartGame(1);
        EngineHost.microphones.Add("Mic C");
        EngineHost.Run(1f);
        Assert.Equal("Mic A", PhotonVoiceNetwork.MicrophoneDevice);
        Assert.Single(micUpdates);
    }

    [Fact]
    public void CalibrationInTheGameUsesTheVoiceObjectAndKeepsTheRoomWhileCancelElsewhereLeavesIt()
    {
        Boot();
        VoiceCalibrationController calibration = OpenCalibration();
        EngineHost.Run(0.5f);
        Assert.True(PhotonNetwork.inRoom);
        // Cancelling 0.5 s into calibration leaves the room at once, hides the panel and gives
        // focus back to CalibrateButton.
        Click("CancelButton", 1);
        Assert.False(PhotonNetwork.inRoom);
        Assert.False(calibration.gameObject.activeSelf);
        Assert.Equal("CalibrateButton", Find<EventSystem>().currentSelectedGameObject.name);

        Click("ExitMenuButton", 2);
        GameObject player = EnterGame(1);
        PhotonVoiceRecorder recorder = Mine<PhotonVoiceController>().Single().GetComponent<PhotonVoiceRecorder>();
        // In the game the VR menu canvas is opened directly, and calibration runs on the existing
        // recorder instead of creating a room or voice object.
        player.GetComponent<PlayerController>().VRMenuCanvas.SetActive(true);
        Click("AudioButton", 1);
        Click("CalibrateButton", 1);
        Assert.True(recorder.VoiceDetectorCalibrating);
        EngineHost.Run(7f);
        Assert.False(recorder.VoiceDetectorCalibrating);
        Assert.Single(Mine<PhotonVoiceController>());
        Assert.True(PhotonNetwork.inRoom);
        // Uses UnityEngine.Object's bool conversion, so this passes when no calibration controller
        // is found.
        Assert.False(Find<VoiceCalibrationController>());
    }

    [Fact]
    public void TheWalkieBlinksTillGrabbedALaterClaimIsIgnoredAndAFullHandKeepsItsWalkie()
    {
        GameObject player = StartGame(1);
        Light light = Walkie(0).walkietalkieLight;
        List<float> seen = new List<float>();
        // Samples the light once per second; the first value is 0 or 8 and the next two alternate,
        // e.g. 8, 0, 8 or 0, 8, 0.
        for (int i = 0; i < 3; i++)
        {
            EngineHost.Run(1f);
            seen.Add(light.intensity);
        }
        Assert.Contains(seen[0], new[] { 0f, 8f });
        Assert.Equal(new[] { seen[0], 8f - seen[0], seen[0] }, seen);

        Grab(0);
        EngineHost.Run(2f);
        Assert.Equal(seen[0], light.intensity);
        // A partner claim on an already held walkie is ignored: the local hand keeps it and the
        // partner's hand stays empty.
        GameObject partner = PhotonHost.Instantiate("VrPlayer", Vector3.zero, Quaternion.identity);
        PhotonHost.SendRpc(Walkie(0).photonView.viewID, "OnInteractionRPC", partner.GetComponent<PhotonView>().viewID);
        EngineHost.Step();
        PlayerLeftHand hand = player.GetComponent<PlayerController>().leftHand;
        Assert.Same(Walkie(0), hand.GetPickup());
        Assert.False(partner.GetComponent<PlayerController>().leftHand.HasPickup());
    }
}
