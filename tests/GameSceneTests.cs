/*
 * Exercises the game scene's networked flow: spawning on the partner's ready, intro skip votes, VR
 * use of doors, trap doors, torches, walkies and slabs, checkpoint saves and notices, partner loss
 * and disconnect, area streaming and ambient effects, the single-player setup and the in-game
 * menu. Rule tests cover ready pings, non-master limits, head-ray pointing, door ownership, camera
 * effects and audio fades. Each test builds the scene with StartGame, acts on components or raises
 * events directly, then advances EngineHost time so coroutines and updates run before asserting.
 * Outgoing RPCs are read from PhotonHost.received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using VRTK;
using Xunit;

/// <summary>
/// Jobs 23-30 and the in-game menu, on the GAME_SCENE builder: the lobby's hand-on (a room with the
/// partner, role and checkpoint), then the partner's part played through the Photon host side.
/// </summary>
public class GameSceneTests : GameTest
{
    /// <summary>
    /// The query is lazy, so it reflects every call recorded up to the moment it is enumerated.
    /// </summary>
    static IEnumerable<object[]> SentArgs(string method)
    {
        return PhotonHost.received.Where(call => call.method == method).Select(call => call.args);
    }

    static int Sounds(AudioClip clip)
    {
        // Counts scene audio sources playing the given clip, used to check that a one-shot effect
        // was spawned once.
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Count(source => source.clip == clip);
    }

    [Fact]
    public void Job23_ThePartnersReadySpawnsAtTheRolesPointOfTheCheckpointAndOpensItsDoors()
    {
        // With ready false, nothing spawns until Ready is called.
        StartGame(2, 1, ready: false);
        SpawnController spawn = Find<SpawnController>();
        DoorView chessDoor = Named("ChessDoor").GetComponent<DoorView>();
        // A null entry ahead of the chess door checks that an invalid door is logged and skipped
        // while the valid one still opens.
        spawn.checkpointModel[1].doorsToOpen = new[] { null, chessDoor };

        GameObject player = Ready();

        // Group 1 is checkpoint 1's spawn set and the inner index 1 the role's point; both the
        // player and the teleport rig must land there.
        Vector3 point = spawn.spawnPoints[1].spawnPoints[1].transform.position;
        Assert.Equal(point, player.transform.position);
        Assert.Equal(point, Named("VrPlayerTeleportable").transform.position);
        Assert.Equal(new[] { "Open" }, EngineHost.Triggers(chessDoor.GetComponent<Animator>()));
        Assert.Contains("[PlayerSpawningController]: Invalid DoorView", EngineHost.log);
        Assert.Null(Named("VRWaitingRoom"));
    }

    [Fact]
    public void Job24_TheIntroVideoPlaysAndTwoSkipVotesStartTheGame()
    {
        StartGame(1, ready: false);
        List<object[]> started = Hear(GameEventTypes.GAME_STARTED);
        Ready();
        IntroVideoController intro = Find<IntroVideoController>();
        Assert.True(intro.videoPlayer.isPlaying);
        // The skip button is hidden at first. After 3 s it shows and is selected in the
        // EventSystem.
        Assert.False(intro.skipButton.activeSelf);

        EngineHost.Run(3f);
        Assert.Equal(intro.skipButton, Find<EventSystem>().currentSelectedGameObject);
        Button skip = intro.skipButton.GetComponent<Button>();
        // Two clicks from one player count as one vote, so the label reads 1/2 and the game does
        // not start.
        skip.onClick.Invoke();
        skip.onClick.Invoke();
        Assert.Equal("SKIP 1/2", intro.skipButton.GetComponentInChildren<Text>().text);
        Assert.Empty(started);

        // The partner's vote completes 2/2, which starts the game once and hides the video.
        PartnerSends(intro, "RequestForSkip");
        EngineHost.Step();
        Assert.Single(started);
        Assert.Null(Named("VRWaitingRoom"));
        Assert.False(intro.videoPlayer.gameObject.activeSelf);
    }

    [Fact]
    public void Job25_VrUseOpensDoorsUsesTrapDoorsAndTorchesAndTheHeadsRayShowsTheCrosshair()
    {
        GameObject player = StartGame(2);
        player.transform.position = Vector3.zero;
        // The partner is spawned far away so only scene objects can fall under the local head ray.
        PhotonHost.Instantiate("VrPlayer", new Vector3(10f, 0f, -10f), Quaternion.identity);
        EngineHost.Run(0.5f);
        CrosshairManager crosshair = Find<CrosshairManager>();
        // With nothing targeted the crosshair shows its last sprite, and the mouse texture is set
        // as the cursor.
        Assert.True(crosshair.crossHair.enabled);
        Assert.Same(Find<MouseTexture>().mouseTexture, EngineHost.cursorTexture);
        Assert.Equal(crosshair.crosshairSprites.Last(), crosshair.crossHair.sprite);
        GameObject meter = Named("Barometer");
        meter.GetComponent<BarometerView>().ToggleInteraction(false);
        // The barometer is placed 0.8 ahead at 1.7 height, in front of a player at the origin. The
        // ray reaches it within 0.2 s and the crosshair switches to sprite 0.
        meter.transform.position = new Vector3(0f, 1.7f, 0.8f);
        EngineHost.Run(0.2f);
        Assert.Equal(crosshair.crosshairSprites[0], crosshair.crossHair.sprite);

        DoorView door = Named("StartDoor").GetComponent<DoorView>();
        door.GetComponent<VR_DoorView>().StartUsing();
        EngineHost.Step();
        // Use fires Open, flips the indicator to "Close" and sends ToggleDoorRPC with this door's
        // view id and true.
        Assert.Equal(new[] { "Open" }, EngineHost.Triggers(door.GetComponent<Animator>()));
        Assert.Equal("Close", door.GetUseIndicator());
        Assert.Contains(SentArgs("ToggleDoorRPC"), args => (int)args[0] == door.photonView.viewID && (bool)args[1]);

        Named("TrapDoor").GetComponent<VR_TrapDoorView>().StartUsing();
        // The trap door moves the player to the fixed point (-6, -6, 2).
        Assert.Equal(new Vector3(-6f, -6f, 2f), player.transform.position);

        InteractableTorches torch = Named("Torch").GetComponent<InteractableTorches>();
        // The second use toggles the torch back off.
        torch.GetComponent<VR_InteractableTorch>().StartUsing();
        Assert.True(torch.torchLight.activeSelf && torch.particles.activeSelf);
        torch.GetComponent<VR_InteractableTorch>().StartUsing();
        Assert.False(torch.torchLight.activeSelf);

        GameObject barred = Named("BarredDoor");
        barred.GetComponent<VR_DoorView>().StartUsing();
        // A barred door only fires Close, on the door and bars combined, and spawns one
        // locked-door sound.
        Assert.Equal(new[] { "Close" }, EngineHost.Triggers(barred.GetComponent<Animator>()).Concat(EngineHost.Triggers(barred.GetComponent<DoorView>().bars.GetComponent<Animator>())));
        Assert.Equal(1, Sounds(SoundEffectTypes.instance.DOOR_LOCKED));
    }

    [Fact]
    public void Job26_GrabbingAWalkieFillsTheLeftHandAndSnappingASlabFillsTheSlot()
    {
        GameObject player = StartGame(1);
        SpawnController spawn = Find<SpawnController>();
        WalkieTalkie walkie = spawn.walkieTalkies[0];
        // The grab fills the left hand and sends OnInteractionRPC with the player's view id.
        walkie.GetComponent<VR_WalkieTalkie>().Grabbed();
        PlayerLeftHand hand = player.GetComponentInChildren<PlayerLeftHand>();
        Assert.Same(walkie, hand.GetPickup());
        Assert.Contains(SentArgs("OnInteractionRPC"), args => (int)args[0] == player.GetComponent<PhotonView>().viewID);

        // A second walkie is refused; the hand keeps the first one and the refusal is logged.
        spawn.walkieTalkies[1].GetComponent<VR_WalkieTalkie>().Grabbed();
        Assert.Same(walkie, hand.GetPickup());
        Assert.Contains("You already have a walkie talkie in your left hand", EngineHost.log);

        List<object[]> placed = Hear(HieroglyphEventTypes.HIEROGLYPH_SLAB_PLACED_IN_SLOT);
        List<object[]> removed = Hear("HIEROGLYPH_PUZZLE_HIEROGLYPH_SLAB_REMOVED_FROM_SLOT");
        GameObject slab = Named("HieroglyphSlab");
        VR_HieroglyphSlabSlotView slot = Named("HieroglyphSlot").GetComponent<VR_HieroglyphSlabSlotView>();
        // Snapping sets the slab's slot to ONE and raises the placed event with its model;
        // unsnapping clears it and raises the removal event.
        slot.OnObjectSnappedToDropZone(new SnapDropZoneEventArgs { snappedObject = slab });
        HieroglyphSlabModel model = slab.GetComponent<HieroglyphSlabModel>();
        Assert.Same(model, placed.Single()[0]);
        Assert.Equal(HieroglyphSlabSlotView.Slot.ONE, model.placedInSlot);
        slot.OnObjectUnsnappedFromDropZone(new SnapDropZoneEventArgs { snappedObject = slab });
        Assert.Same(model, removed.Single()[0]);
        Assert.Equal(HieroglyphSlabSlotView.Slot.EMPTY, model.placedInSlot);

        // Without VR: the slab in hand, dropped for another, taken back and placed within the reset time.
        int me = player.GetComponent<PhotonView>().viewID;
        slab.GetComponent<BasePickup>().OnInteraction(me);
        Named("PaintingSlab0").GetComponent<BasePickup>().OnInteraction(me);
        slab.GetComponent<BasePickup>().OnInteraction(me);
        slot.GetComponent<HieroglyphSlabSlotView>().OnPointedAt();
        slot.GetComponent<HieroglyphSlabSlotView>().OnInteraction(me);
        // After 2.5 s the slab is still in slot ONE, so the placement holds.
        EngineHost.Run(2.5f);
        Assert.Equal(HieroglyphSlabSlotView.Slot.ONE, model.placedInSlot);
    }

    [Fact]
    public void Job27_ReachingACheckpointSavesItAndShowsANoticeForItsLifetime()
    {
        GameObject player = StartGame(1);
        SpawnPointView point = Find<SpawnController>().spawnPoints[1].spawnPoints[0];
        // The save is deleted first so File.Exists proves the trigger wrote it. Spawn group index
        // 1 is stored as checkpoint 2 in both models.
        System.IO.File.Delete(SavePath(GameOverModel.ID));
        point.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        EngineHost.Step();
        Assert.Equal(2, Model<GameOverModel>(GameOverModel.ID).GetLastReachedCheckpoint());
        Assert.Equal(2, Model<ProgressionModel>(ProgressionModel.ID).GetCheckpoint());
        Assert.True(System.IO.File.Exists(SavePath(GameOverModel.ID)));
        Transform panel = Find<IngameNotificationController>().panel;
        Text notice = panel.GetComponentInChildren<Text>();
        Assert.Equal("Checkpoint Reached", notice.text);

        // Entering again leaves a single notice. It stays opaque at 3.9 s, is about a quarter
        // visible by 4.9 s and is removed by 5.1 s.
        point.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        EngineHost.Run(3.9f);
        Assert.Equal(1f, notice.color.a);
        EngineHost.Run(1f);
        Assert.InRange(notice.color.a, 0.2f, 0.3f);
        Assert.Single(panel.Cast<Transform>());
        EngineHost.Run(0.2f);
        Assert.Empty(panel.Cast<Transform>());
    }

    [Fact]
    public void Job28_ThePartnerLeavingShowsANoticeAndReturnsToTheMenu()
    {
        StartGame(2);
        // A partner leaving shows its own notice, and after 3 s the client is back in the main
        // menu and out of the room.
        PhotonHost.LeaveRoom();
        EngineHost.Step(2);
        Assert.Equal("Your partner left, returning to menu", Find<IngameNotificationController>().panel.GetComponentInChildren<Text>().text);
        EngineHost.Run(3f);
        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PhotonNetwork.inRoom);

        EngineHost.Run(1f);
        EnterGame(2);
        PartnerSends(Find<GameSceneController>(), "ClientReceivedReadyMessage");
        // A disconnect shows a different notice and waits longer: the game scene is still active
        // at 2.5 s and the menu loads by 3.1 s.
        PhotonNetwork.Disconnect();
        EngineHost.Step(2);
        Assert.Equal("Disconnected from server, returning to menu", Find<IngameNotificationController>().panel.GetComponentInChildren<Text>().text);
        EngineHost.Run(2.5f);
        Assert.Equal((int)LoadingController.Scenes.GAME_SCENE, SceneManager.GetActiveScene().buildIndex);
        EngineHost.Run(0.6f);
        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Job29_MeshAreasStreamAndTheAmbientRespondsToTheLocalPlayer()
    {
        GameObject player = StartGame(2);
        Collider body = player.GetComponent<Collider>();
        DynamicMeshController meshes = Find<DynamicMeshController>();
        GameObject water = meshes.meshAreas.First(m => m.area == DynamicMeshArea.WATER).meshes[0];
        GameObject chess = meshes.meshAreas.First(m => m.area == DynamicMeshArea.CHESS).meshes[0];
        GameObject trigger = Named("WaterMeshTrigger");

        // The trigger ignores another player's collider, so the water area stays unloaded.
        trigger.SendMessage("OnTriggerEnter", PhotonHost.Instantiate("VrPlayer", new Vector3(0f, 0f, 20f), Quaternion.identity).GetComponent<Collider>());
        EngineHost.Run(1f);
        Assert.False(water.activeSelf);
        trigger.SendMessage("OnTriggerEnter", body);
        // The local player's entry shows the water meshes within 0.15 s and their props a second
        // later, while the chess area stays hidden.
        EngineHost.Run(0.15f);
        Assert.True(water.activeSelf);
        Assert.False(water.transform.Find("WATERProps").gameObject.activeSelf);
        EngineHost.Run(1f);
        Assert.True(water.transform.Find("WATERProps").gameObject.activeSelf);
        Assert.False(chess.activeSelf);

        Named("SunTrigger").SendMessage("OnTriggerEnter", body);
        Assert.True(Find<DirectionalLightController>().dirLight.activeSelf);
        WalkingZombieController figure = Find<WalkingZombieController>();
        // The figure appears with animator state 1, and after 2.5 s is hidden at its destination
        // with the lift at the top.
        figure.SendMessage("OnTriggerEnter", body);
        Assert.True(figure.playerModel.activeSelf);
        Assert.Equal(1, figure.playerAnimator.GetInteger("state"));
        EngineHost.Run(2.5f);
        Assert.False(figure.playerModel.activeSelf);
        Assert.Equal(figure.destination.position, figure.playerModel.transform.position);
        Assert.Equal(Named("LiftTop").transform.position, Named("Lift").transform.position);

        VideoFromImageSequenceController frames = Find<VideoFromImageSequenceController>();
        Texture shown = frames.display.texture;
        // The image sequence moves to another frame within 0.6 s.
        EngineHost.Run(0.6f);
        Assert.NotSame(shown, frames.display.texture);

        SnowParticleController snow = Find<SnowParticleController>();
        // The snow toggle acts for the local player's id and turns emission off.
        EventManager.TriggerEvent("CHESS_PUZZLE_TOGGLE_SNOW_PARTICLES", false, PhotonNetwork.player.ID);
        Assert.False(snow.GetComponent<ParticleSystem>().emission.enabled);

        PlayerFootsteps steps = player.GetComponent<PlayerFootsteps>();
        // A controller hit picks a clip from the stone set and plays it.
        EngineHost.ControllerHit(player.GetComponent<CharacterController>(), trigger, new Vector3(0f, 0f, 6f));
        Assert.Contains(player.GetComponent<AudioSource>().clip, steps.stone);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);

        AudioSource feet = player.GetComponent<AudioSource>();
        float volume = feet.volume;
        // Once the player is destroyed, an SFX volume change no longer reaches its audio source
        // and raises no error.
        UnityEngine.Object.Destroy(player);
        EngineHost.Step();
        EventManager.TriggerEvent(OptionEventTypes.SFX_VOLUME_CHANGED, 0.3f);
        Assert.Equal(volume, feet.volume);
    }

    [Fact]
    public void Job30_SinglePlayerUtilSpawnsThePlayerAloneInAHiddenRoom()
    {
        GameScenes.Start();
        List<object[]> solutions = Hear(GameEventTypes.CALCULATE_PUZZLE_SOLUTION);
        List<object[]> started = Hear(GameEventTypes.GAME_STARTED);
        // The single-player builder is registered for the game scene index before loading it.
        EngineHost.SetScene((int)LoadingController.Scenes.GAME_SCENE, GameScenes.BuildSinglePlayerScene);
        SceneManager.LoadScene((int)LoadingController.Scenes.GAME_SCENE);
        EngineHost.Run(1f);

        // There is no menu camera and the spawn controller is off. The player sits alone in a
        // hidden room under the VRTK body collider container at (0, 0, 40).
        Assert.Null(Named("Main Camera"));
        Assert.False(Find<SpawnController>().enabled);
        Assert.True(PhotonNetwork.inRoom);
        Assert.False(PhotonNetwork.room.visible);
        GameObject player = LocalPlayer();
        Assert.Equal("[VRTK][AUTOGEN][BodyColliderContainer]", player.transform.parent.name);
        Assert.Equal(new Vector3(0f, 0f, 40f), Named("VrPlayerTeleportable").transform.position);
        Assert.Equal(new Vector3(0f, 0f, 40f), player.transform.position);
        // Solutions are requested once for each PuzzleTypes value in declaration order, and the
        // game starts once.
        Assert.Equal(Enum.GetValues(typeof(PuzzleTypes)).Cast<object>(), solutions.Select(args => args[0]));
        Assert.Single(started);
    }

    [Fact]
    public void Job8_ButtonTwoOpensTheInGameMenuWhichReturnsToTheGameOrExits()
    {
        GameObject player = StartGame(2);
        GameObject canvas = player.GetComponent<PlayerController>().VRMenuCanvas;
        GameObject selector = canvas.GetComponent<InGameOptionsController>().optionsMenuSelector;
        // Button two opens both the menu canvas and its selector; the "Return to Game" button
        // closes both.
        Named("LeftController").GetComponent<VRTK_ControllerEvents>().OnButtonTwoPressed(new ControllerInteractionEventArgs());
        Assert.True(canvas.activeSelf && selector.activeSelf);
        Button exitMenu = canvas.GetComponent<OptionController>().exitMenuButton.GetComponent<Button>();
        Assert.Equal("Return to Game", exitMenu.GetComponentInChildren<Text>().text);
        exitMenu.onClick.Invoke();
        Assert.False(canvas.activeSelf || selector.activeSelf);

        Named("LeftController").GetComponent<VRTK_ControllerEvents>().OnButtonTwoPressed(new ControllerInteractionEventArgs());
        // Leaving needs the leave button and then a confirm. Two steps later the main menu is
        // loaded and the room is left.
        canvas.GetComponent<OptionController>().leaveGameButton.GetComponent<Button>().onClick.Invoke();
        Named("ExitGameButton").GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(2);
        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PhotonNetwork.inRoom);
    }

    [Fact]
    public void Rules_ReadyPingsRepeatTillAnsweredAndAllPlayersReadyComesOnce()
    {
        StartGame(1, ready: false);
        List<object[]> ready = Hear(GameEventTypes.ALL_PLAYERS_READY);
        // Three ready pings go out in 2.5 s while unanswered; after the acknowledgement no more
        // are sent.
        EngineHost.Run(2.5f);
        Assert.Equal(3, Sent("SendReadyStatusToClient"));
        PartnerSends(Find<GameSceneController>(), "ClientReceivedReadyMessage");
        EngineHost.Run(2f);
        Assert.Equal(3, Sent("SendReadyStatusToClient"));
        // ALL_PLAYERS_READY fires once, only after both this side and the partner report ready.
        Ready();
        PartnerSends(Find<GameSceneController>(), "SendReadyStatusToMaster");
        EngineHost.Run(1f);
        Assert.Single(ready);
    }

    [Fact]
    public void Rules_ANonMasterFromACheckpointSkipsTheVideoButNeitherComputesSolutionsNorOpensDoors()
    {
        // A non-master starting from a checkpoint reports ready to the master and waits for the
        // master's answer.
        StartGame(2, 0, false, false);
        List<object[]> solutions = Hear(GameEventTypes.CALCULATE_PUZZLE_SOLUTION);
        List<object[]> started = Hear(GameEventTypes.GAME_STARTED);
        EngineHost.Step();
        Assert.NotEmpty(SentArgs("SendReadyStatusToMaster"));
        PartnerSends(Find<GameSceneController>(), "SendReadyStatusToClient");
        EngineHost.Step(3);
        // It computes no solutions, opens no checkpoint doors and skips the video, yet starts the
        // game once and registers its photon view.
        Assert.Empty(solutions);
        Assert.Empty(EngineHost.Triggers(Named("ChessDoor").GetComponent<Animator>()));
        Assert.False(Find<IntroVideoController>().videoPlayer.isPlaying);
        Assert.Single(started);
        Assert.NotNull(PlayerReferences.instance.playerPhotonView);
    }

    [Fact]
    public void Rules_TheHeadsRayPointsOnceAtATargetWithinItsDistanceAndLeavesIt()
    {
        GameObject player = StartGame(2);
        List<object[]> pointed = Hear(InteractionEventTypes.SNAP_ITEM_TO_POSITION);
        List<object[]> left = Hear(InteractionEventTypes.SNAP_ITEM_CANCELLED);
        // At (-2, 0, -1) no target is pointed at; one unit further along z a single snap event
        // fires. Moving far away cancels it once.
        player.transform.position = new Vector3(-2f, 0f, -1f);
        EngineHost.Run(0.2f);
        Assert.Empty(pointed);
        player.transform.position = new Vector3(-2f, 0f, 0f);
        EngineHost.Run(0.2f);
        Assert.Single(pointed);
        Assert.Empty(left);
        player.transform.position = new Vector3(10f, 0f, 0f);
        EngineHost.Run(0.2f);
        Assert.Single(left);
    }

    [Fact]
    public void Rules_DoorsActOnTheirOwnViewIdLockUnlockAndUseTakesOwnership()
    {
        StartGame(2);
        DoorView door = Named("StartDoor").GetComponent<DoorView>();
        Animator animator = door.GetComponent<Animator>();
        int id = door.photonView.viewID;
        // The lock event acts only on the door whose view id it carries; the chess door stays
        // unlocked.
        EventManager.TriggerEvent(InteractionEventTypes.DOOR_LOCK, id);
        Assert.True(door.doorIsLocked);
        Assert.False(Named("ChessDoor").GetComponent<DoorView>().doorIsLocked);
        // Using a locked door fires no animation but still takes ownership for the local player.
        door.GetComponent<VR_DoorView>().StartUsing();
        Assert.Empty(EngineHost.Triggers(animator));
        Assert.Equal(PhotonNetwork.player.ID, door.photonView.ownerId);

        EventManager.TriggerEvent(InteractionEventTypes.DOOR_UNLOCK, id);
        door.GetComponent<VR_DoorView>().StartUsing();
        door.GetComponent<VR_DoorView>().StartUsing();
        // The partner's RPC names another view id, so this door ignores it. Only the two local
        // uses fire, Open then Close, and the indicator returns to "Open".
        PartnerSends(door, "ToggleDoorRPC", id + 1, true);
        EngineHost.Step();
        Assert.Equal(new[] { "Open", "Close" }, EngineHost.Triggers(animator));
        Assert.Equal("Open", door.GetUseIndicator());
    }

    [Fact]
    public void Rules_WaterAndFrostEffectsActForTheLocalPlayersIdAndDrownAfterTheirTime()
    {
        StartGame(2);
        CameraEffectsController effects = Find<CameraEffectsController>();
        List<object[]> drowned = Hear("WaterPuzzlePLAYER_DROWNED");
        int me = PhotonNetwork.player.ID;
        // Effects raised for another player's id are ignored, so neither frost nor blur starts.
        EventManager.TriggerEvent(PlayerEventTypes.START_CAMERA_FROST_EFFECT, me + 1, 2f);
        EventManager.TriggerEvent(PlayerEventTypes.START_CAMERA_WATER_EFFECT, me + 1, 2f);
        Assert.False(effects.GetComponent<FrostEffect>().effectOn);
        Assert.Equal(0f, effects.GetComponent<VignetteAndChromaticAberration>().blur);
        EventManager.TriggerEvent(PlayerEventTypes.START_CAMERA_FROST_EFFECT, me, 2f);
        Assert.True(effects.GetComponent<FrostEffect>().effectOn);
        EventManager.TriggerEvent(PlayerEventTypes.REMOVE_CAMERA_FROST_EFFECT, me);
        Assert.False(effects.GetComponent<FrostEffect>().effectOn);

        // Water sets blur to 1. After removal the effect fades out, with intensity down to zero
        // within 0.5 s.
        EventManager.TriggerEvent(PlayerEventTypes.START_CAMERA_WATER_EFFECT, me, 2f);
        Assert.Equal(1f, effects.GetComponent<VignetteAndChromaticAberration>().blur);
        EngineHost.Run(0.5f);
        EventManager.TriggerEvent(PlayerEventTypes.REMOVE_CAMERA_WATER_EFFECT, me);
        EngineHost.Run(0.5f);
        Assert.True(effects.GetComponent<VignetteAndChromaticAberration>().intensity <= 0f);
        // Restarted water drowns the player between 9.4 s and 10.1 s after it starts.
        EventManager.TriggerEvent(PlayerEventTypes.START_CAMERA_WATER_EFFECT, me, 2f);
        EngineHost.Run(9.4f);
        Assert.Empty(drowned);
        EngineHost.Run(0.7f);
        Assert.Single(drowned);
    }

    [Fact]
    public void Rules_AudioFadingEndsAtItsTargetVolumeOrStopped()
    {
        GameScenes.Start();
        MonoBehaviour runner = Find<MenuSoundManager>();
        AudioSource source = new GameObject("Faded").AddComponent<AudioSource>();
        // The source's volume of 0.6 set before the fade is the level the fade-in must end at.
        source.clip = GameScenes.Clip("faded", 60f);
        source.volume = 0.6f;
        runner.StartCoroutine(AudioFading.FadeIn(source, 1f));
        // Halfway through the 1 s fade the volume is near half the target, between 0.2 and 0.4,
        // and it ends at exactly 0.6 with the clip playing.
        EngineHost.Run(0.5f);
        Assert.InRange(source.volume, 0.2f, 0.4f);
        EngineHost.Run(0.6f);
        Assert.Equal(0.6f, source.volume);
        Assert.True(source.isPlaying);
        runner.StartCoroutine(AudioFading.FadeOut(source, 1f));
        // A fade-out ends at exactly zero volume with the source stopped.
        EngineHost.Run(1.1f);
        Assert.Equal(0f, source.volume);
        Assert.False(source.isPlaying);
    }
}
