/*
 * Holds HUD message strings and keeps the system cursor's lock mode and visibility in step with
 * game events. MouseStateController stores the wanted lock mode in currentState and the wanted
 * visibility in cursorActiveAllowed, then reapplies both every frame and on focus change, so the
 * last event's choice keeps coming back. Game start resets the cursor to locked and hidden. The
 * minigame flag switches between confined-visible and locked-hidden, but only for mouse and
 * keyboard. Video confines the cursor and shows it only for mouse and keyboard. CHANGE_MOUSE_STATE
 * sets both values directly.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Strings with {0} and {1} are format templates; for example, formatting INTERACTION with a key
/// name "E" and INTERACTION_OPEN gives "Press E to Open".
/// </summary>
public class HudText
{
    public const string DOOR_LOCKED = "The door is locked";
    public const string DOOR_UNLOCKED = "You've unlocked the door";
    public const string PLAYER_LEFT = "Your partner left/disconnected, exiting game";
    public const string INTERACTION_OPEN = "Open";
    public const string INTERACTION_CLOSE = "Close";
    public const string INTERACTION_PLACE = "Place";
    public const string INTERACTION_PICKUP = "Pickup";
    public const string INTERACTION_USE = "Use";
    public const string INTERACTION_READ = "Read";
    public const string INTERACTION = "Press {0} to {1}";
    public const string TUTORIAL_WALKIE_TALKIE_TALK = "Press {0} on your Walkie-Talkie to talk";
    public const string TORCH_LIGHT_UP = "Light up";
    public const string TORCH_EXTINGUISH = "Extinguish";
    public const string WAITING_FOR_OTHER_PLAYER = "Waiting for the other player...";
    public const string TURN_ON = "Turn on";
    public const string TURN_OFF = "Turn off";
    public const string TURN_HANDLE = "Turn handle";
    public const string PLAY_VIDEO = "Play film";
    public const string REWIND = "Rewind film";
    public const string PRESS = "Press";
    public const string TURN_VALVE = "Turn valve";
    public const string OPEN_VALVE = "Open valve";
    public const string CLOSE_VALVE = "Close valve";
    public const string CHECKPOINT_REACHED = "Checkpoint reached";
    public const string POWER_REQUIRED = "Make sure you have power and the film is rewound";
    public const string ROTATE_THE_LEVER = "Rotate the lever";
    public const string PRESS_TO_EXIT = "You can press the {0} to exit";
    public const string PRESS_TO_PLAY = "Press the {0} when the dial is in the correct zone";
    public const string DISCONNECTED_FROM_SERVER = "You have been disconnected from the server, returning to menu";
}



public class MouseStateController : MonoBehaviour {

    /// <summary>
    /// Holds the enum's default value until one of the input-type events arrives.
    /// </summary>
    private InputTypes currentInputType;

    /// <summary>
    /// cursorActiveAllowed and currentState are the wanted visibility and lock mode. Update copies
    /// them to Cursor each frame, so a change made to Cursor directly, without updating these,
    /// lasts at most one frame.
    /// </summary>
    private bool cursorActiveAllowed = false;
    private CursorLockMode currentState;
    /// <summary>
    /// Set by the video event and cleared only by game start; while it is true, switching to mouse
    /// and keyboard leaves the lock mode alone.
    /// </summary>
    private bool inVideo;

    private void Start()
    {
        EventManager.StartListening(MouseStateEventTypes.CHANGE_MOUSE_STATE, UpdateMouseState);
        EventManager.StartListening("gameGameStarted", SetDefaultState);
        EventManager.StartListening("optionsIsPlayerMinigame", ChangeMouseStateMiniGame);
        EventManager.StartListening("gamePlayVideo", VideoMouseState);
        EventManager.StartListening("MENU_INPUT_TYPE_ON_MOUSE_AND_KEYBOARD_ENABLED", OnMouseAndKeyboardEnabled);
        EventManager.StartListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
        

    }
    void OnDestroy()
    {
        EventManager.StopListening(MouseStateEventTypes.CHANGE_MOUSE_STATE, UpdateMouseState);
        EventManager.StopListening("gameGameStarted", SetDefaultState);
        EventManager.StopListening("optionsIsPlayerMinigame", ChangeMouseStateMiniGame);
        EventManager.StopListening("gamePlayVideo", VideoMouseState);
        EventManager.StopListening("MENU_INPUT_TYPE_ON_MOUSE_AND_KEYBOARD_ENABLED", OnMouseAndKeyboardEnabled);
        EventManager.StopListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    void Update()
    {
        //update cursor  state to accommodate for any application focus changes
        Cursor.lockState = currentState;
        Cursor.visible = cursorActiveAllowed;
    }

    void OnApplicationFocus(bool focus)
    {
        //update cursor  state to accommodate for any application focus changes
        Cursor.lockState = currentState;
        Cursor.visible = cursorActiveAllowed;
    }

    /// <summary>
    /// Switching to gamepad does not change the cursor right away; it makes later minigame requests
    /// be ignored and makes video requests hide the cursor.
    /// </summary>
    private void OnGamepadEnabled(object[] arg0)
    {
        this.currentInputType = InputTypes.GAMEPAD;
    }

    private void OnMouseAndKeyboardEnabled(object[] arg0)
    {
        this.currentInputType = InputTypes.MOUSE_AND_KEYBOARD;
        // Outside a video, switching to mouse and keyboard locks the cursor even if a minigame had
        // confined it.
        if (!inVideo)
        {
            currentState = CursorLockMode.Locked;
            Cursor.lockState = CursorLockMode.Locked;
        }

        // Visibility follows the last minigame, video or change-state request.
        if (cursorActiveAllowed)
        {
            Cursor.visible = true;
        }
        else
        {
            Cursor.visible = false;
        }

        
    }

    //updates the cursor states to whatever is sent using the event system
    void UpdateMouseState(object[] mouseStateVisiblity)
    {
        // mouseStateVisiblity[0] must be a CursorLockMode and [1] a bool. The lock mode is kept in
        // currentState so that Update keeps reapplying it.
        currentState = (CursorLockMode)mouseStateVisiblity[0];
        Cursor.lockState = (CursorLockMode)mouseStateVisiblity[0];
        // Visibility is stored in cursorActiveAllowed for the same reason.
        cursorActiveAllowed = (bool)mouseStateVisiblity[1];
        Cursor.visible = (bool)mouseStateVisiblity[1];    
    }

    //used to reset cursor state
    void SetDefaultState(object[] arg0)
    {
        inVideo = false;
        cursorActiveAllowed = false;
        currentState = CursorLockMode.Locked;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    //updates the mouse state based on what has been requested by the request change state event
    void ChangeMouseStateMiniGame(object[] state)
    {
        // Minigame requests are ignored under gamepad input, so the cursor keeps whatever state it
        // last had.
        if (currentInputType == InputTypes.GAMEPAD)
        {
            return;
        }

        if ((bool)state[0])
        {   
            //if in mini game, set it to confined and visible
            currentState = CursorLockMode.Confined;
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            cursorActiveAllowed = true;
        }
        else
        {
            //if not in mini game, set it to locked and invisible
            currentState = CursorLockMode.Locked;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            cursorActiveAllowed = false;
        }
    }

    //controls the mouse state for videos
    void VideoMouseState(object[] arg0)
    {
        cursorActiveAllowed = true;
        inVideo = true;
        // Both input types confine the cursor, and only mouse and keyboard also make it visible;
        // for example, a video started with a gamepad leaves it Confined and hidden.
        if (currentInputType == InputTypes.MOUSE_AND_KEYBOARD)
        {
            currentState = CursorLockMode.Confined;
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            cursorActiveAllowed = true;
        }
        else
        {
            currentState = CursorLockMode.Confined;
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = false;
            cursorActiveAllowed = false;
        }
        

    }
    

}

/// <summary>
/// Event name for direct cursor changes; senders pass a CursorLockMode and a visibility bool, in
/// that order, to UpdateMouseState.
/// </summary>
public class MouseStateEventTypes
{
    const string PREFIX = "MOUSE_STATE";

    public const string CHANGE_MOUSE_STATE = "MOUSE_STATECHANGE_MOUSE_STATE";
}
