/*
 * Turns a Unity joystick button key name into the Xbox One controller label shown for it, such as
 * "Joystick1Button3" to "Y", or returns "Unknown key" when the name is not one of the twenty
 * mapped entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Windows;

public static class ControllerButtonTranslator
{
    /// <summary>
    /// Translates a joystick button to a Xbox One Controller button.
    /// </summary>
    /// <param name="joystickButton">String; Name of PlayerPreferences key value</param>
    /// <returns>String; Xbox One Controller Button</returns>
    public static string TranslateButton(string joystickButton)
    {
        // The map is rebuilt on every call; first-joystick and any-joystick names share the same
        // ten labels, so "Joystick1Button5" and "JoystickButton5" both give "RB".
        Dictionary<string, string> map = new Dictionary<string, string>();

        map["Joystick1Button0"] = "A";
        map["Joystick1Button1"] = "B";
        map["Joystick1Button2"] = "X";
        map["Joystick1Button3"] = "Y";
        map["Joystick1Button4"] = "LB";
        map["Joystick1Button5"] = "RB";
        map["Joystick1Button6"] = "Back";
        map["Joystick1Button7"] = "Start";
        map["Joystick1Button8"] = "LS Click";
        map["Joystick1Button9"] = "RS Click";

        map["JoystickButton0"] = "A";
        map["JoystickButton1"] = "B";
        map["JoystickButton2"] = "X";
        map["JoystickButton3"] = "Y";
        map["JoystickButton4"] = "LB";
        map["JoystickButton5"] = "RB";
        map["JoystickButton6"] = "Back";
        map["JoystickButton7"] = "Start";
        map["JoystickButton8"] = "LS Click";
        map["JoystickButton9"] = "RS Click";

        string result = null;
        // A null name makes TryGetValue throw, and any unlisted name, such as "Joystick2Button0",
        // gets the fallback text.
        if (map.TryGetValue(joystickButton, out result))
            return result;

        else
            return "Unknown key";
    }
}
