/*
 * Boots the game to the main menu and drives the menu controller, Photon and the loading
 * controller, checking the active scene by build index after each step. The first test saves
 * settings in one run, resets the engine and boots again, so it relies on saved data outliving
 * EngineHost.Reset. The other tests start at the menu and cover starting with and without a Photon
 * connection, options, quit and store, losing Photon in a scene, and menu music.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartAndMainMenuTests : GameTest
{
    /// <summary>
    /// Compared against (int) LoadingController.Scenes values, so those enum values must equal the
    /// build indices.
    /// </summary>
    static int ActiveScene()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }

    static MainMenuController StartToMainMenu()
    {
        Boot();
        return Find<MainMenuController>();
    }

    [Fact]
    public void StartAppliesTheSavedSettingsAndReachesTheMainMenuWithPhotonInItsLobbyAndMusic()
    {
        GameScenes.Start();
        ((OptionsModel)ModelManager.instance.GetModel(OptionsModel.ID)).SetMouseSensitivity(0.9f);
        GraphicsModel graphics = (GraphicsModel)ModelManager.instance.GetModel(GraphicsModel.ID);
        graphics.SetAntiAliasing(3);
        graphics.SetShadowMode(2);
        graphics.SetMaxQueuedFrames(true);
        ModelManager.instance.SaveData();
        EngineHost.Reset();

        OptionsModel applied = null;
        // Captures the OptionsModel carried by UPDATE_INPUT_PROPERTIES during the second boot. The
        // finally block removes the listener even if booting throws.
        Action<object[]> listener = args => applied = (OptionsModel)args[0];
        EventManager.StartListening(OptionEventTypes.UPDATE_INPUT_PROPERTIES, listener);
        try
        {
            StartToMainMenu();
        }
        finally
        {
            EventManager.StopListening(OptionEventTypes.UPDATE_INPUT_PROPERTIES, listener);
        }

        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, ActiveScene());
        Assert.Equal(0.9f, applied.GetMouseSensitivity());
        // The saved choices are expected to come out as 8 anti-aliasing samples, disabled shadows
        // and one queued frame.
        Assert.Equal(8, QualitySettings.antiAliasing);
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        Assert.Equal(1, QualitySettings.maxQueuedFrames);
        Assert.True(PhotonConnectionTracker.instance.ConnectedToLobby());
        Assert.True(PhotonNetwork.insideLobby);
        Assert.True(MenuSoundManager.instance.menuMusicSource.isPlaying);
    }

    [Fact]
    public void StartGameLoadsTheLobbyWhenConnected()
    {
        MainMenuController menu = StartToMainMenu();

        // Invokes the click handler directly, then steps once so the scene load completes.
        menu.startGameButton.GetComponent<Button>().onClick.Invoke();
        EngineHost.Step();

        Assert.Equal((int)LoadingController.Scenes.LOBBY_SCENE, ActiveScene());
    }

    [Fact]
    public void StartGameWithoutPhotonShowsTheConnectionPanelWhichReconnectsAndCloses()
    {
        MainMenuController menu = StartToMainMenu();
        // The tracker only reports the loss after a step.
        PhotonNetwork.Disconnect();
        EngineHost.Step();
        Assert.False(PhotonConnectionTracker.instance.ConnectedToLobby());

        menu.startGameButton.GetComponent<Button>().onClick.Invoke();
        // The panel opens and takes selection at once, on the click itself. Its message text is
        // only set after the following step.
        Assert.True(menu.establishingConnectionPanel.activeSelf);
        Assert.Same(menu.closeConnectionPanelButton, menu.eventSystem.currentSelectedGameObject);
        EngineHost.Step();
        Assert.Equal("You are not connected to the game servers, attempting to connect",
            menu.establishingConnectionPanel.GetComponent<ConnectionPanelController>().message.text);

        // Within 3.5 s the menu reconnects, stays in the main menu, closes the panel and hands
        // selection back to the start button.
        EngineHost.Run(3.5f);
        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, ActiveScene());
        Assert.True(PhotonConnectionTracker.instance.ConnectedToLobby());
        Assert.False(menu.establishingConnectionPanel.activeSelf);
        Assert.Same(menu.startGameButton, menu.eventSystem.currentSelectedGameObject);
    }

    [Fact]
    public void MainMenuOpensOptionsQuitsAndLogsTheStorePage()
    {
        MainMenuController menu = StartToMainMenu();

        // All three actions happen before a single step. The store open shows only in
        // EngineHost.log and quitting only sets hasQuit, so the options load is still seen.
        menu.OpenStorePage();
        menu.Quit();
        menu.Options();
        EngineHost.Step();

        Assert.Contains(EngineHost.log, line => line.StartsWith("Application.OpenURL: http://store."));
        Assert.True(EngineHost.hasQuit);
        Assert.Equal((int)LoadingController.Scenes.OPTIONS_SCENE, ActiveScene());
    }

    [Fact]
    public void LosingPhotonInAnActiveSceneReturnsToTheMainMenu()
    {
        StartToMainMenu();
        LoadingController.LoadScene(LoadingController.Scenes.LOBBY_SCENE);
        EngineHost.Step();

        PhotonNetwork.Disconnect();
        // Two steps are needed between the disconnect and the return to the main menu.
        EngineHost.Step(2);

        Assert.Equal((int)LoadingController.Scenes.MAIN_MENU, ActiveScene());
    }

    [Fact]
    public void MenuMusicStopsInTheScenesWhereItIsDisabled()
    {
        StartToMainMenu();

        LoadingController.LoadScene(LoadingController.Scenes.GAME_SCENE);
        EngineHost.Step();

        Assert.False(MenuSoundManager.instance.menuMusicSource.isPlaying);
    }
}
