/*
 * Checks how the menu input controller sets the cursor on focus and on scene load, and how
 * controller buttons are named. The first test builds a persistent input object by hand and counts
 * ON_MOUSE_AND_KEYBOARD_ENABLED with its own listener, removed in finally. It also records the
 * lock state at the moment a scene finishes loading.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuInputTests : GameTest
{
    [Fact]
    public void FocusAndSceneLoadSetTheSceneCursorLockAndAnnounceMouseAndKeyboardWhichTheMouseStateAnswers()
    {
        EngineHost.Build(() =>
        {
            GameObject input = new GameObject("Input");
            input.AddComponent<MouseStateController>();
            MenuInputController menuInput = input.AddComponent<MenuInputController>();
            menuInput.scenes = new[] { LoadingController.Scenes.BOOT_SCENE, LoadingController.Scenes.MAIN_MENU };
            menuInput.cursorState = CursorLockMode.Confined;
            UnityEngine.Object.DontDestroyOnLoad(input);
        });
        int announced = 0;
        Action<object[]> listener = args => announced++;
        EventManager.StartListening(MenuInputEventTypes.ON_MOUSE_AND_KEYBOARD_ENABLED, listener);
        CursorLockMode lockAtLoad = CursorLockMode.None;
        try
        {
            EngineHost.Step();
            // Focus applies the configured Confined lock at once. Within 0.2 s there is one
            // announcement, and the mouse state's answer has Locked the cursor and hidden it.
            EngineHost.Focus(true);
            Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
            EngineHost.Run(0.2f);
            Assert.Equal(1, announced);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Cursor.visible);

            // The handler sees Confined while loading, and the second announcement locks the
            // cursor again afterwards.
            SceneManager.sceneLoaded += (scene, mode) => lockAtLoad = Cursor.lockState;
            LoadingController.LoadScene(LoadingController.Scenes.MAIN_MENU);
            EngineHost.Run(0.2f);
        }
        finally
        {
            EventManager.StopListening(MenuInputEventTypes.ON_MOUSE_AND_KEYBOARD_ENABLED, listener);
        }

        Assert.Equal(CursorLockMode.Confined, lockAtLoad);
        Assert.Equal(2, announced);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // A direct CHANGE_MOUSE_STATE of Confined with true shows the cursor within a frame.
        EventManager.TriggerEvent(MouseStateEventTypes.CHANGE_MOUSE_STATE, CursorLockMode.Confined, true);
        EngineHost.Step();
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void ControllerButtonsAreNamedForEitherJoystickAndUnknownOnesSaySo()
    {
        // Joystick1 names and generic joystick names map to the same buttons, and a number with no
        // name gives "Unknown key".
        Assert.Equal("A", ControllerButtonTranslator.TranslateButton("Joystick1Button0"));
        Assert.Equal("Start", ControllerButtonTranslator.TranslateButton("JoystickButton7"));
        Assert.Equal("Unknown key", ControllerButtonTranslator.TranslateButton("JoystickButton10"));
    }
}
