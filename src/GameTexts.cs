/// <summary>
/// Holds player-facing strings as constants; entries containing {0} or {1} are string.Format
/// templates, so callers must supply that many arguments.
/// </summary>
public class GameTexts {

    /// <summary>
    /// Takes one argument, which is placed after the word player.
    /// </summary>
    public const string WELCOME_TEXT = "Welcome player {0}";
    public const string DOOR_LOCKED = "The door is locked";
    public const string DOOR_UNLOCKED = "You've unlocked the door";
    public const string OUT_OF_RANGE = "You are too far away";
    public const string PLAYER_LEFT = "Your partner left/disconnected, exiting game";

    public const string INTERACTION_OPEN = "Open";
    public const string INTERACTION_CLOSE = "Close";
    public const string INTERACTION_PLACE = "Place";
    public const string INTERACTION_PICKUP = "Pickup";
    public const string INTERACTION_USE = "Use";
    public const string INTERACTION_READ = "Read";

    /// <summary>
    /// Interaction prompt template. For example, string.Format(INTERACTION, "E", INTERACTION_OPEN)
    /// gives "Press E to Open".
    /// </summary>
    public const string INTERACTION = "Press {0} to {1}";

    public const string TUTORIAL_WALKIE_TALKIE_PICKUP = "You hear a familiar voice coming from the Walkie-Talkie nearby";
    /// <summary>
    /// {0} is filled with the input to press on the walkie-talkie.
    /// </summary>
    public const string TUTORIAL_WALKIE_TALKIE_TALK = "Press {0} on your Walkie-Talkie to talk";

    public const string TUTORIAL_INTRO = "The snowstorm has separated you from your friend. Try to look around for him in the castle.";

    public const string TORCH_LIGHT_UP = "Light up";
    public const string TORCH_EXTINGUISH = "Extinguish";

    public const string WAITING_FOR_OTHER_PLAYER = "Waiting for the other player...";
    public const string TURN_ON = "Turn on";
    public const string TURN_OFF = "Turn off";


    public const string CONNECTED = "Connected";
    public const string DISCONNECTED = "Disconnected";


    public const string KEYBOARD_AND_MOUSE = "KeyboardAndMouse";
    public const string WINDOWS_GAMEPAD = "Windows_Gamepad";
    
    public const string TURN_HANDLE = "Turn handle";
    public const string PLAY_VIDEO = "Play film";
    public const string REWIND = "Rewind film";
    /// <summary>
    /// Takes the current skip count, while the total of 2 is fixed in the text; passing 1 gives
    /// "SKIP 1/2".
    /// </summary>
    public const string SKIPPED_COUNT = "SKIP {0}/2";
    public const string PRESS = "Press";
    public const string TURN_VALVE = "Turn valve";
    public const string OPEN_VALVE = "Open valve";
    public const string CLOSE_VALVE = "Close valve";
    public const string CHECKPOINT_REACHED = "Checkpoint reached";
    public const string POWER_REQUIRED = "Make sure you have power and the film is rewound";
    public const string ROTATE_THE_LEVER = "Rotate the lever";
    /// <summary>
    /// In this template and the next, {0} is filled with the name of the input to press.
    /// </summary>
    public const string PRESS_TO_EXIT = "You can press the {0} to exit";
    public const string PRESS_TO_PLAY = "Press the {0} when the dial is in the correct zone";
}
