using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Binds the audio sliders and microphone dropdown to the shared OptionsModel.
/// </summary>
public class AudioOptionsController : MonoBehaviour
{
    /// <summary>Background music volume slider</summary>
    public Slider musicSlider;
    /// <summary>Sound effect volume slider</summary>
    public Slider soundEffectSlider;
    /// <summary>Push to talk volume slider</summary>
    public Slider voiceChatVolume;
    /// <summary>Microphone source selector</summary>
    public Dropdown micSelectorDropdown;

    /// <summary>Text showing music slider value</summary>
    public Text musicValueText;
    /// <summary>Text showing sound effect slider value</summary>
    public Text soundEffectValueText;
    /// <summary>Text showing voice chat volume value</summary>
    public Text voiceChatValueText;

    /// <summary>Voice calibration panel</summary>
    public GameObject voiceCalibrationPanel;

    /// <summary>Current mic list, used to determine if updated</summary>
    private string[] microphoneList;

    /// <summary>Options model values</summary>
    private OptionsModel audioOptions;

    /// <summary>Unity Event System</summary>
    private EventSystem eventSystem;

    /// <summary>Button to force a reconnect to server.</summary>
    public Button forceReconnect;

    // Use this for initialization
    void Awake()
    {
        //Get Event System
        eventSystem = FindObjectOfType<EventSystem>();
        //Get the model with the audio options
        audioOptions = ModelManager.instance.GetModel(OptionsModel.ID) as OptionsModel;
        //Current Mic List
        microphoneList = Microphone.devices;
        //Load the settings
        LoadFromModel();
    }

    /// <summary>
    /// Gamepad focus is handled only while this panel is enabled, so a hidden panel never takes the
    /// selection.
    /// </summary>
    private void OnEnable()
    {
        EventManager.TriggerEvent("optionsAudioOptionsStatus", true);
        EventManager.StartListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    private void OnDisable()
    {
        EventManager.TriggerEvent("optionsAudioOptionsStatus", false);
        EventManager.StopListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    /// <summary>
    /// Selects first UI object when input is using a gamepad controller.
    /// </summary>
    /// <param name="arg0">null</param>
    private void OnGamepadEnabled(object[] arg0)
    {
        //Select Music Volume Slider
        eventSystem.SetSelectedGameObject(musicSlider.gameObject);
    }

    public void OnMusicSliderChanged()
    {
        audioOptions.SetMusicVolume(musicSlider.value);
        // Display scale is times 200, for example 0.25 shows "50" and 0.5 shows "100".
        musicValueText.text = (musicSlider.value * 200).ToString("F0");
        EventManager.TriggerEvent("optionsMusicVolumeChanged", musicSlider.value);
    }

    public void OnSoundEffectSliderChanged()
    {
        audioOptions.SetSoundFXVolume(soundEffectSlider.value);
        soundEffectValueText.text = (soundEffectSlider.value * 200).ToString("F0");
        EventManager.TriggerEvent("optionsSFXVolumeChanged", soundEffectSlider.value);
    }

    public void OnVoiceChatSliderChanged()
    {
        audioOptions.SetVoiceChatVolume(voiceChatVolume.value);
        // Voice chat uses times 100, for example 1 shows "100".
        voiceChatValueText.text = (voiceChatVolume.value * 100).ToString("F0");
        EventManager.TriggerEvent("optionsPushToTalkVolumeChanged", voiceChatVolume.value);
    }

    /// <summary>
    /// Reloads the mic selector dropdown when the number of available mics changes
    /// </summary>
    void FixedUpdate()
    {
        // Only a change in the number of devices triggers a rebuild. A device swapped for another
        // with the same count does not.
        if (microphoneList.Length != Microphone.devices.Length)
        {
            microphoneList = Microphone.devices;
            SetUpMicSelector();
        }
    }

    private void SetUpMicSelector()
    {
        // Options are rebuilt from scratch so removed devices disappear.
        micSelectorDropdown.options.Clear();
        int counter = 0;

        foreach (string device in Microphone.devices)
        {
            micSelectorDropdown.options.Add(new Dropdown.OptionData()
            {
                text = device
            });

            if (audioOptions.GetMicDevice() == device)
            {
                // If no device matches the saved name, the dropdown keeps whatever index it
                // already had.
                micSelectorDropdown.value = counter;
            }

            counter++;
        }

        // Old listeners are cleared so repeated rebuilds do not stack handlers. Because this runs
        // after the value is set above, a value change during setup reaches only the listener from
        // a previous setup.
        micSelectorDropdown.onValueChanged.RemoveAllListeners();
        micSelectorDropdown.onValueChanged.AddListener((int index) => 
        {
            // The device name is taken from the caption text, not from the index argument.
            audioOptions.SetMicDevice(micSelectorDropdown.captionText.text);
            PhotonVoiceNetwork.MicrophoneDevice = micSelectorDropdown.captionText.text;
            EventManager.TriggerEvent("optionsMicrophoneOptionsUpdated");
        });

        micSelectorDropdown.RefreshShownValue();
    }

    public void CalibrateVoice()
    {
        //Open voice calibration panel
        voiceCalibrationPanel.SetActive(true);
    }

    /// <summary>
    /// Load Audio Options from audioOptions (OptionsModel)
    /// </summary>
    private void LoadFromModel()
    {
        musicSlider.value = audioOptions.GetMusicVolume();
        soundEffectSlider.value = audioOptions.GetSoundFXVolume();
        voiceChatVolume.value = audioOptions.GetVoiceChatVolume();

        SetUpMicSelector();

        // Text is written from the model as well as from the sliders, so it shows the stored value
        // even if setting a slider fires no handler.
        musicValueText.text = (audioOptions.GetMusicVolume() * 200).ToString("F0");
        soundEffectValueText.text = (audioOptions.GetSoundFXVolume() * 200).ToString("F0");
        voiceChatValueText.text = (audioOptions.GetVoiceChatVolume() * 100).ToString("F0");
    }

    /// <summary>
    /// Reset audio options to their Defaults
    /// </summary>
    public void ResetToDefault()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        audioOptions.SetMusicVolume(0.25f);
        audioOptions.SetSoundFXVolume(0.25f);
        audioOptions.SetVoiceChatVolume(1f);
        // The defaults are saved before the UI is reloaded, so the sliders reflect what was
        // stored.
        ModelManager.instance.SaveData();
        LoadFromModel();
    }
}
