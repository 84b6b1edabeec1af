using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Binds the input and view controls to the shared OptionsModel.
/// </summary>
public class GameOptionsController : MonoBehaviour
{
    /// <summary>Mouse sensitivity slider</summary>
    public Slider mouseSensitivitySlider;
    /// <summary>Controller sensitivity slider</summary>
    public Slider controllerSensitivitySlider;
    /// <summary>Field of view slider</summary>
    public Slider fieldOfViewSlider;
    /// <summary>Mouse Y inverted toggle</summary>
    public Toggle mouseInvertedToggle;
    /// <summary>Controller Y inverted toggle</summary>
    public Toggle controllerInvertedToggle;
    /// <summary>Hold to crouch toggle</summary>
    public Toggle crouchToggle;

    /// <summary>Mouse sensitivity text </summary>
    public Text mouseSensitivityValueText;
    /// <summary>Controller sensitivity text</summary>
    public Text controllerSensitivityValueText;
    /// <summary>Field of view text</summary>
    public Text fieldOfViewSensitivityValueText;

    /// <summary>holds game options from Model</summary>
    private OptionsModel gameOptions;

    /// <summary>Handles UI controller input.</summary>
    private EventSystem eventSystem;

    // Use this for initialization
    void Start()
    {
        //Get Event System
        eventSystem = FindObjectOfType<EventSystem>();
        //Game Options gets game options options model
        gameOptions = ModelManager.instance.GetModel(OptionsModel.ID) as OptionsModel;
        //Load settings
        LoadFromModel();
    }

    /// <summary>
    /// Gamepad focus is handled only while this panel is enabled.
    /// </summary>
    private void OnEnable()
    {
        EventManager.StartListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    private void OnDisable()
    {
        EventManager.StopListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    /// <summary>
    /// Selects first UI object when input is using a gamepad controller.
    /// </summary>
    /// <param name="arg0">null</param>
    private void OnGamepadEnabled(object[] arg0)
    {
        //Select Mouse Sensitivity Slider
        eventSystem.SetSelectedGameObject(mouseSensitivitySlider.gameObject);
    }

    public void OnMouseSensitivityChanged()
    {
        gameOptions.SetMouseSensitivity(mouseSensitivitySlider.value);
        // Display scale is times 10 with no decimals, so 0.5 shows "5".
        mouseSensitivityValueText.text = (mouseSensitivitySlider.value * 10).ToString("F0");
        // The whole model is sent, so listeners read every input setting at once, not just the
        // changed one.
        EventManager.TriggerEvent("optionsUpdateInputProperties", gameOptions);
    }

    public void OnControllerSensitivityChanged()
    {
        gameOptions.SetControllerSensitivity(controllerSensitivitySlider.value);
        // This uses default formatting while LoadFromModel uses "F0", so a fractional value can
        // display differently after a reload.
        controllerSensitivityValueText.text = controllerSensitivitySlider.value.ToString();
        EventManager.TriggerEvent("optionsUpdateInputProperties", gameOptions);
    }

    public void OnFieldOfViewChanged()
    {
        gameOptions.SetFieldOfView(fieldOfViewSlider.value);
        fieldOfViewSensitivityValueText.text = fieldOfViewSlider.value.ToString();
        EventManager.TriggerEvent("optionsFieldOfViewChanged", fieldOfViewSlider.value);
    }

    /// <summary>
    /// The toggles send the whole model too, as the sensitivity sliders do.
    /// </summary>
    public void OnMouseInvertedChanged()
    {
        gameOptions.SetMouseYInverted(mouseInvertedToggle.isOn);
        EventManager.TriggerEvent("optionsUpdateInputProperties", gameOptions);
    }

    public void OnControllerInvertedChanged()
    {
        gameOptions.SetControllerYInverted(controllerInvertedToggle.isOn);
        EventManager.TriggerEvent("optionsUpdateInputProperties", gameOptions);
    }
    
    public void OnToggleCrouchChanged()
    {
        gameOptions.SetHoldToCrouch(crouchToggle.isOn);
        EventManager.TriggerEvent("optionsUpdateInputProperties", gameOptions);
    }

    /// <summary>
    /// Reset game options to their Defaults
    /// </summary>
    public void ResetToDefault()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        // The sliders and toggles are reset through the model first and saved, then reloaded into
        // the UI.
        gameOptions.SetMouseSensitivity(0.5f);
        gameOptions.SetControllerSensitivity(5);
        gameOptions.SetFieldOfView(75);
        gameOptions.SetMouseYInverted(false);
        gameOptions.SetControllerYInverted(false);
        gameOptions.SetHoldToCrouch(false);
        ModelManager.instance.SaveData();
        LoadFromModel();
    }

    /// <summary>
    /// Load Game Options from gameOptions (OptionsModel)
    /// </summary>
    private void LoadFromModel()
    {
        mouseSensitivitySlider.value = gameOptions.GetMouseSensitivity();
        controllerSensitivitySlider.value = gameOptions.GetControllerSensitivity();
        fieldOfViewSlider.value = gameOptions.GetFieldOfView();
        mouseInvertedToggle.isOn = gameOptions.GetMouseYInverted();
        controllerInvertedToggle.isOn = gameOptions.GetControllerYInverted();
        crouchToggle.isOn = gameOptions.GetHoldToCrouch();

        // Labels are written from the model, so they match the stored values whether or not slider
        // handlers fire.
        mouseSensitivityValueText.text = (gameOptions.GetMouseSensitivity() * 10).ToString("F0");
        controllerSensitivityValueText.text = gameOptions.GetControllerSensitivity().ToString("F0");
        fieldOfViewSensitivityValueText.text = gameOptions.GetFieldOfView().ToString("F0");
    }
}
