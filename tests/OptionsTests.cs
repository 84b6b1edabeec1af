/*
 * Drives the options menu from the main menu's Options button through its audio, game and graphics
 * pages. Sliders and toggles are checked against the option events, QualitySettings,
 * PhotonVoiceNetwork and what a fresh ModelManager loads from the save. Saved drops the current
 * manager so the reload reads the file, which shows whether a button really saved. InGameMenu
 * loads the game scene with an event system and the options menu to reach the in-game controls
 * such as auto quality.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : GameTest
{
    /// <summary>From the main menu's Options button.</summary>
    static OptionController OpenOptions()
    {
        // One frame lets the options menu appear before it is looked up.
        Click("OptionsButton", 1);
        return Find<OptionController>();
    }

    /// <summary>The options menu in the game scene, one of its changeEscInScenes, run 2 s.</summary>
    static AutoQualityChooser InGameMenu()
    {
        // The builder fills GAME_SCENE when it loads, and the 2 s run settles the menu.
        EngineHost.SetScene((int)LoadingController.Scenes.GAME_SCENE, () =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameScenes.BuildOptionsMenu(null);
        });
        SceneManager.LoadScene((int)LoadingController.Scenes.GAME_SCENE);
        EngineHost.Run(2f);
        return Find<AutoQualityChooser>();
    }

    /// <summary>What a fresh ModelManager loads from the save.</summary>
    static T Saved<T>(string id) where T : SaveModel
    {
        // Clearing the instance lets the new manager become it and read the save folder afresh.
        ModelManager.instance = null;
        EngineHost.Build(() => new GameObject("SavedModels").AddComponent<ModelManager>());
        return (T)ModelManager.instance.GetModel(id);
    }

    [Fact]
    public void AudioSliderSetsTheMusicSavesOnBackAndResets()
    {
        Boot();
        OpenOptions();
        // The stored "Old Mic" is not among the listed devices. After Back it stays in the save,
        // and PhotonVoiceNetwork has no device set.
        Options().SetMicDevice("Old Mic");
        EngineHost.microphones.Add("USB Mic");
        Click("AudioButton");
        AudioOptionsController audio = Find<AudioOptionsController>();

        // Music and effect labels read value × 200 (0.5 gives "100", 0.25 gives "50"), the voice
        // label value × 100. Menu music volume is the slider value times menuSoundsModifier.
        audio.musicSlider.value = 0.5f;
        Assert.Equal("100", audio.musicValueText.text);
        Assert.Equal(0.5f * MenuSoundManager.instance.menuSoundsModifier, MenuSoundManager.instance.menuMusicSource.volume);

        Click("AudioBackButton");
        Assert.False(audio.gameObject.activeSelf);
        Assert.Null(PhotonVoiceNetwork.MicrophoneDevice);
        OptionsModel saved = Saved<OptionsModel>(OptionsModel.ID);
        Assert.Equal(0.5f, saved.GetMusicVolume());
        Assert.Equal("Old Mic", saved.GetMicDevice());

        Click("AudioButton");
        Click("AudioResetButton");
        Assert.Equal(new[] { 0.25f, 0.25f, 1f }, new[] { audio.musicSlider.value, audio.soundEffectSlider.value, audio.voiceChatVolume.value });
        Assert.Equal(new[] { "50", "50", "100" }, new[] { audio.musicValueText.text, audio.soundEffectValueText.text, audio.voiceChatValueText.text });
    }

    [Fact]
    public void GameOptionsSendFieldOfViewAndInputAndResetSaved()
    {
        Boot();
        OpenOptions();
        Click("GameButton", 1);
        GameOptionsController game = Find<GameOptionsController>();
        List<object[]> fieldOfView = Hear(OptionEventTypes.FIELD_OF_VIEW_CHANGED);
        List<object[]> input = Hear(OptionEventTypes.UPDATE_INPUT_PROPERTIES);

        // Field of view raises its event once with 90. Each input control raises
        // UPDATE_INPUT_PROPERTIES, and the second carries both the inversion and 0.8. The
        // sensitivity label reads value × 10.
        game.fieldOfViewSlider.value = 90f;
        Assert.Equal(90f, Assert.Single(fieldOfView)[0]);
        game.mouseInvertedToggle.isOn = true;
        game.mouseSensitivitySlider.value = 0.8f;
        Assert.Equal(2, input.Count);
        OptionsModel sent = (OptionsModel)input[1][0];
        Assert.True(sent.GetMouseYInverted());
        Assert.Equal(0.8f, sent.GetMouseSensitivity());
        Assert.Equal("8", game.mouseSensitivityValueText.text);

        // Reset saves at once, without Back: mouse 0.5, controller 5, field of view 75, not
        // inverted.
        Click("GameResetButton");
        Assert.False(game.mouseInvertedToggle.isOn);
        OptionsModel saved = Saved<OptionsModel>(OptionsModel.ID);
        Assert.Equal(new[] { 0.5f, 5f, 75f }, new[] { saved.GetMouseSensitivity(), saved.GetControllerSensitivity(), saved.GetFieldOfView() });
        Assert.False(saved.GetMouseYInverted());
    }

    [Fact]
    public void OptionsApplyTheSavedGraphicsAndAutoQualityStepsDown()
    {
        // The graphics choices are saved before Boot. After Boot, anisotropic filtering is Enable.
        // Opening options applies the saved ones: index 1 gives 2 anti-aliasing samples, shadow
        // mode 1 gives HardOnly, and no queued-frame limit gives 2.
        EngineHost.Build(() => new GameObject("Models").AddComponent<ModelManager>());
        GraphicsModel graphics = (GraphicsModel)ModelManager.instance.GetModel(GraphicsModel.ID);
        graphics.SetAntiAliasing(1);
        graphics.SetShadowMode(1);
        graphics.SetTextureResolution(2);
        graphics.SetMaxQueuedFrames(false);
        ModelManager.instance.SaveData();
        EngineHost.Reset();
        Boot();
        Assert.Equal(AnisotropicFiltering.Enable, QualitySettings.anisotropicFiltering);

        OpenOptions();
        Assert.Equal(2, QualitySettings.antiAliasing);
        Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Assert.Equal(2, QualitySettings.maxQueuedFrames);
        Assert.Equal(AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering);

        // Mistake: a shadow mode outside 0-2 leaves the quality preset's shadows.
        ((GraphicsModel)ModelManager.instance.GetModel(GraphicsModel.ID)).SetShadowMode(5);
        // Shadows are set to Disable by hand, so the value after reopening shows what the menu
        // applied.
        QualitySettings.shadows = ShadowQuality.Disable;
        Click("ExitMenuButton", 1);
        OpenOptions();
        Assert.Equal(ShadowQuality.All, QualitySettings.shadows);

        // With minimumFps 60 the run starts at anti-aliasing 8 with the test panel shown. Over 30
        // s it steps down to anti-aliasing 0, texture limit 2 and hard shadows, saves quality
        // level 0, and hides the panel.
        AutoQualityChooser chooser = InGameMenu();
        chooser.minimumFps = 60;
        Click("OptimiseSettingsButton");
        Assert.Equal(8, QualitySettings.antiAliasing);
        Assert.True(chooser.testPanel.activeSelf);
        EngineHost.Run(30f);
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.Equal(2, QualitySettings.masterTextureLimit);
        Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);
        Assert.Equal(0, ((GraphicsModel)ModelManager.instance.GetModel(GraphicsModel.ID)).GetQualityLevel());
        Assert.False(chooser.testPanel.activeSelf);
    }

    [Fact]
    public void ExitButtonReturnsToTheMainMenuSaved()
    {
        Boot();
        OptionController menu = OpenOptions();
        // From the main menu the exit button reads "Return to Menu", and the leave, optimise and
        // fps controls are off.
        Assert.Equal("Return to Menu", menu.exitMenuButton.GetComponentInChildren<Text>().text);
        Assert.False(menu.leaveGameButton.activeSelf);
        Assert.False(menu.optimiseSettings.activeSelf);
        Assert.False(menu.fpsCounter.enabled);

        // A change made only on the model is saved by the exit button, so the reload reads 80.
        Options().SetFieldOfView(80f);
        Click("ExitMenuButton", 1);

        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(80f, Saved<OptionsModel>(OptionsModel.ID).GetFieldOfView());
    }

    [Fact]
    public void TogglesAndBackSendTheWholeModelAndBackSaves()
    {
        Boot();
        OpenOptions();
        Click("GameButton", 1);
        GameOptionsController game = Find<GameOptionsController>();
        List<object[]> input = Hear(OptionEventTypes.UPDATE_INPUT_PROPERTIES);
        List<object[]> fieldOfView = Hear(OptionEventTypes.FIELD_OF_VIEW_CHANGED);

        // Each toggle sends UPDATE_INPUT_PROPERTIES and no field-of-view event. Back sends one
        // more, and all three carry the same OptionsModel the manager holds.
        game.controllerInvertedToggle.isOn = true;
        game.crouchToggle.isOn = true;
        Assert.Equal(2, input.Count);
        Assert.Empty(fieldOfView);

        Click("GameBackButton");
        Assert.Equal(3, input.Count);
        Assert.All(input, args => Assert.Same(Options(), args[0]));
        OptionsModel saved = Saved<OptionsModel>(OptionsModel.ID);
        Assert.True(saved.GetControllerYInverted());
        Assert.True(saved.GetHoldToCrouch());
    }

    [Fact]
    public void MicrophonesListSelectStoreAndRebuildAndCalibrateOpensItsPanel()
    {
        Boot();
        OpenOptions();
        Options().SetMicDevice("B");
        List<object[]> updated = Hear(OptionEventTypes.MICROPHONE_UPDATED);
        Click("AudioButton");
        Dropdown mics = Find<AudioOptionsController>().micSelectorDropdown;
        // With no microphones the dropdown is empty with a blank caption. The list is built when
        // the page opens, so options are reopened after adding A and B. The stored B is then
        // selected at index 1 without any update event.
        Assert.Empty(mics.options);
        Assert.Equal(string.Empty, mics.captionText.text);

        Click("AudioBackButton");
        Click("ExitMenuButton", 1);
        OpenOptions();
        EngineHost.microphones.AddRange(new[] { "A", "B" });
        Click("AudioButton");
        AudioOptionsController audio = Find<AudioOptionsController>();
        mics = audio.micSelectorDropdown;
        Assert.Equal(1, mics.value);
        Assert.Equal("B", mics.captionText.text);
        Assert.Empty(updated);

        // Picking index 0 raises one update and puts A in the model and in PhotonVoiceNetwork.
        mics.value = 0;
        Assert.Single(updated);
        Assert.Equal("A", Options().GetMicDevice());
        Assert.Equal("A", PhotonVoiceNetwork.MicrophoneDevice);

        // A device added while the page is open rebuilds the list within a frame, keeping A
        // selected and raising no update.
        EngineHost.microphones.Add("C");
        EngineHost.Step();
        Assert.Equal(3, mics.options.Count);
        Assert.Equal("A", mics.captionText.text);
        Assert.Single(updated);

        Click("CalibrateButton");
        Assert.True(audio.voiceCalibrationPanel.activeSelf);
    }

    [Fact]
    public void AutoQualityAboveTheMinimumKeepsTheHighestAfterOneRound()
    {
        Boot();
        AutoQualityChooser chooser = InGameMenu();
        // At the default minimumFps one 6 s round keeps anti-aliasing 8, which the model stores as
        // 3.
        Click("OptimiseSettingsButton");
        EngineHost.Run(6f);

        Assert.Equal(8, QualitySettings.antiAliasing);
        Assert.Equal(3, ((GraphicsModel)ModelManager.instance.GetModel(GraphicsModel.ID)).GetAntiAliasing());
        Assert.False(chooser.testPanel.activeSelf);
    }
}
