/*
 * Event-name strings shared by the options code and passed to EventManager, which matches
 * listeners by name, so each value must stay distinct.
 */
using UnityEngine;

public class OptionEventTypes {

    public const string AUDIO_OPTIONS_STATUS = "optionsAudioOptionsStatus";
    public const string MUSIC_VOLUME_CHANGED = "optionsMusicVolumeChanged";
    public const string SFX_VOLUME_CHANGED = "optionsSFXVolumeChanged";
    public const string PUSH_TO_TALK_VOLUME_CHANGED = "optionsPushToTalkVolumeChanged";
    public const string MICROPHONE_UPDATED = "optionsMicrophoneOptionsUpdated";
    /// <summary>
    /// Raised by ClosePanel with the OptionsModel as its argument.
    /// </summary>
    public const string UPDATE_INPUT_PROPERTIES = "optionsUpdateInputProperties";
    public const string FIELD_OF_VIEW_CHANGED = "optionsFieldOfViewChanged";
    public const string GRAPHICS_OPTIONS_UPDATED = "optionsGraphicsOptionsChanged";
    /// <summary>
    /// Carries the new SSAO on or off value as a bool.
    /// </summary>
    public const string SSAO_VALUE_CHANGED = "optionsSSAOOptionsChanged";
    public const string BRIGHTNESS_VALUE_CHANGED = "optionsBrightnessValueChanged";
    public const string BLOOM_VALUE_CHANGED = "optionsBloomValueChanged";
    /// <summary>
    /// Raised when ReturnToMainMenu closes the in-game menu.
    /// </summary>
    public const string INGAME_MENU_CLOSED = "optionsIngameMenuClosed";
    public const string IS_PLAYER_MINIGAME = "optionsIsPlayerMinigame";
    public const string INGAME_MENU = "optionsIngameMenu";
}
