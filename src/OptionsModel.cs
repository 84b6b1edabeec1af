/*
 * Holds the player's input, field of view, audio, brightness and microphone settings as one
 * serializable save record fetched by ID, with a getter and setter for each field. The constructor
 * fills in defaults at version 1, and UpgradeModel copies every stored value across from an older
 * saved copy. Setters store values exactly as given, with no range checks, so the options screens
 * that call them decide each scale.
 */
using UnityEngine;

[System.Serializable]
public class OptionsModel : SaveModel
{
    /// <summary>
    /// This is the key the options screens pass to ModelManager.instance.GetModel to fetch this
    /// record.
    /// </summary>
    public const string ID = "OptionsModel";

    float mouseSensitivity;
    bool mouseYInverted;
    float controllerSensitivity;
    bool controllerYInverted;

    bool holdToCrouch;
    float fieldOfView;

    float musicVolume;
    float soundFXVolume;
    float voiceChatVolume;

    float brightness;

    bool showMicrophoneDetectionMessage;

    string microphoneDevice;

    public OptionsModel() : base()
    {
        // The record's version is set here and read back through the base class's GetVersion.
        version = 1;
        mouseSensitivity = 0.55f;
        mouseYInverted = false;
        controllerSensitivity = 5f;
        controllerYInverted = false;
        holdToCrouch = false;
        fieldOfView = 75f;
        // Volumes are kept as fractions: the audio screen shows music and effects multiplied by
        // 200, so 0.25 reads as 50, and voice chat multiplied by 100, so 1 reads as 100.
        musicVolume = 0.25f;
        soundFXVolume = 0.25f;
        voiceChatVolume = 1f;
        brightness = 0f;
        showMicrophoneDetectionMessage = false;
        // The device name stays empty until the audio screen's dropdown listener stores the
        // caption of the chosen microphone.
        microphoneDevice = string.Empty;
    }

    public float GetMouseSensitivity()
    {
        return mouseSensitivity;
    }

    public bool GetMouseYInverted()
    {
        return mouseYInverted;
    }

    public float GetControllerSensitivity()
    {
        return controllerSensitivity;
    }

    public bool GetControllerYInverted()
    {
        return controllerYInverted;
    }

    public bool GetHoldToCrouch()
    {
        return holdToCrouch;
    }

    public float GetFieldOfView()
    {
        return fieldOfView;
    }

    public float GetMusicVolume()
    {
        return musicVolume;
    }

    public float GetVoiceChatVolume()
    {
        return voiceChatVolume;
    }

    public float GetSoundFXVolume()
    {
        return soundFXVolume;
    }

    public float GetBrightness()
    {
        return brightness;
    }

    public bool GetMicMessageShow()
    {
        return showMicrophoneDetectionMessage;
    }

    public string GetMicDevice()
    {
        return microphoneDevice;
    }

    public void SetMouseSensitivity(float value)
    {
        mouseSensitivity = value;
    }

    public void SetMouseYInverted(bool value)
    {
        mouseYInverted = value;
    }

    public void SetControllerSensitivity(float value)
    {
        controllerSensitivity = value;
    }

    public void SetControllerYInverted(bool value)
    {
        controllerYInverted = value;
    }

    public void SetHoldToCrouch(bool value)
    {
        holdToCrouch = value;
    }

    public void SetFieldOfView(float value)
    {
        fieldOfView = value;
    }

    public void SetMusicVolume(float value)
    {
        musicVolume = value;
    }

    public void SetVoiceChatVolume(float value)
    {
        voiceChatVolume = value;
    }

    public void SetSoundFXVolume(float value)
    {
        soundFXVolume = value;
    }

    public void SetBrightness(float value)
    {
        brightness = value;
    }

    public void SetMicMessageShow(bool value)
    {
        showMicrophoneDetectionMessage = value;
    }

    /// <summary>
    /// The audio screen compares this name with each entry of Microphone.devices to reselect the
    /// saved microphone in its dropdown.
    /// </summary>
    public void SetMicDevice(string value)
    {
        microphoneDevice = value;
    }

    /// <summary>
    /// A null argument, or a SaveModel that is not an OptionsModel, throws here. All twelve stored
    /// fields are copied, so a freshly built model keeps the player's settings. The version number
    /// is not copied, so this model keeps its own.
    /// </summary>
    public override void UpgradeModel(SaveModel oldVersion)
    {
        mouseSensitivity = ((OptionsModel)oldVersion).GetMouseSensitivity();
        mouseYInverted = ((OptionsModel)oldVersion).GetMouseYInverted();
        controllerSensitivity = ((OptionsModel)oldVersion).GetControllerSensitivity();
        controllerYInverted = ((OptionsModel)oldVersion).GetControllerYInverted();
        fieldOfView = ((OptionsModel)oldVersion).GetFieldOfView();
        musicVolume = ((OptionsModel)oldVersion).GetMusicVolume();
        voiceChatVolume = ((OptionsModel)oldVersion).GetVoiceChatVolume();
        soundFXVolume = ((OptionsModel)oldVersion).GetSoundFXVolume();
        holdToCrouch = ((OptionsModel)oldVersion).GetHoldToCrouch();
        brightness = ((OptionsModel)oldVersion).GetBrightness();
        showMicrophoneDetectionMessage = ((OptionsModel)oldVersion).GetMicMessageShow();
        microphoneDevice = ((OptionsModel)oldVersion).GetMicDevice();
    }
}
