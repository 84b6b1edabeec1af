/*
 * Event-name strings for the theater puzzle, each PREFIX plus its own name. Handles, scene props,
 * the puzzle controller, scene solution models and triggers exchange them through EventManager.
 */
using UnityEngine;

public class TheaterEventTypes
{
    private const string PREFIX = "THEATER_PUZZLE_";

    public const string THEATER_INTRO = PREFIX + "THEATER_INTRO";

    public const string MOVE_THEATER_PROP = PREFIX + "MOVE_THEATER_PROP";

    public const string START_THEATER_SCENE = PREFIX + "START_THEATER_SCENE";

    public const string PLAY_SCENE_BUTTON_CLICKED = PREFIX + "PLAY_SCENE_BUTTON_CLICKED";

    public const string ACTIVATE_THEATER_PUPPET = PREFIX + "ACTIVATE_THEATER_PUPPET";

    public const string RED_LIGHT_SWITCH_TOGGLED = PREFIX + "RED_LIGHT_SWITCH_TOGGLED";
    public const string TOGGLE_PUPPET_DARKNESS = PREFIX + "TOGGLE_PUPPET_DARKNESS";
}
