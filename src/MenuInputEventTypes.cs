/*
 * Event names raised when the menu input type switches, each built from one shared prefix.
 */
using UnityEngine;

public class MenuInputEventTypes
{
    const string PREFIX = "MENU_INPUT_TYPE_";

    public const string ON_GAMEPAD_ENABLED = PREFIX + "ON_GAMEPAD_ENABLED";
    public const string ON_MOUSE_AND_KEYBOARD_ENABLED = PREFIX + "ON_MOUSE_AND_KEYBOARD_ENABLED";
}
