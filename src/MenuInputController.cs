/*
 * Applies a chosen cursor lock state in selected menu scenes and announces the current input type
 * after each scene load or focus change. Awake builds a lookup from every scene enum value to
 * whether it is in the inspector list. The scene-load and focus handlers index that lookup by the
 * active scene's build index. The announcement goes out through the event manager a tenth of a
 * second later, as mouse-and-keyboard or gamepad depending on activeInputType.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MenuInputController : MonoBehaviour
{
    [Header("In which menu scenes should the cursor be active")]
    public LoadingController.Scenes[] scenes;
    [Header("What state should the mouse be in menus")]
    public CursorLockMode cursorState;

    bool gamepadActive = false;
    bool cursorActiveAllowed = false;

    /// <summary>
    /// Maps every scene enum value to whether cursorState applies there; it is filled once in
    /// Awake.
    /// </summary>
    Dictionary<LoadingController.Scenes, bool> cursorActiveScenes = null;

    InputTypes activeInputType = InputTypes.MOUSE_AND_KEYBOARD;

    private void Awake ()
    {
        cursorActiveScenes = new Dictionary<LoadingController.Scenes, bool>();

        // Each value starts as false and becomes true if it appears in the scenes array, so
        // duplicates in that array have no extra effect.
        foreach (var scene in LoadingController.Scenes.GetValues(typeof(LoadingController.Scenes)))
        {
            cursorActiveScenes.Add((LoadingController.Scenes)scene, false);

            foreach (LoadingController.Scenes cursorScene in scenes)
            {
                if ((LoadingController.Scenes)scene == cursorScene)
                {
                    cursorActiveScenes[(LoadingController.Scenes)scene] = true;
                    break;
                }
            }
        }
	}

    // Use this for initialization
    void Start ()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
	}

    void OnDestroy ()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // The build index is cast to the enum, so enum values must match build indices; an
            // index with no matching entry throws KeyNotFoundException.
            cursorActiveAllowed = cursorActiveScenes[(LoadingController.Scenes)SceneManager.GetActiveScene().buildIndex];
            if (cursorActiveAllowed)
            {
                // In scenes that are not listed, the lock state is left unchanged rather than
                // reset.
                Cursor.lockState = cursorState;
            }
        }

        if (activeInputType == InputTypes.MOUSE_AND_KEYBOARD)
        {
            // The input-type event is scheduled on both gaining and losing focus.
            Invoke("DispatchMouseAndKeyboardEnabled", 0.1f);
        }
        else
        {
            Invoke("DispatchGamepadEnabled", 0.1f);
        }
    }

    void OnSceneLoaded (Scene scene, LoadSceneMode mode)
    {
        // Reads the active scene rather than the loaded scene passed in; with additive loading
        // these two can differ.
        cursorActiveAllowed = cursorActiveScenes[(LoadingController.Scenes)SceneManager.GetActiveScene().buildIndex];
        if (cursorActiveAllowed)
        {
            Cursor.lockState = cursorState;
        }

        if (activeInputType == InputTypes.MOUSE_AND_KEYBOARD)
        {
            Invoke("DispatchMouseAndKeyboardEnabled", 0.1f);
        }
        else
        {
            Invoke("DispatchGamepadEnabled", 0.1f);
        }
    }

    void DispatchGamepadEnabled()
    {
        EventManager.TriggerEvent(MenuInputEventTypes.ON_GAMEPAD_ENABLED);
    }

    void DispatchMouseAndKeyboardEnabled()
    {
        EventManager.TriggerEvent(MenuInputEventTypes.ON_MOUSE_AND_KEYBOARD_ENABLED);
    }
}
