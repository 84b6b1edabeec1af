/// <summary>
/// The input in use in the menus.
/// </summary>
public enum InputTypes
{
    MOUSE_AND_KEYBOARD,
    GAMEPAD
}
