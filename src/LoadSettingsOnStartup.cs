/*
 * Applies the saved input and graphics options once at startup: input options are broadcast as an
 * event, while graphics options are written straight to Unity's Screen and QualitySettings.
 */
using UnityEngine;

public class LoadSettingsOnStartup : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Runs 0.2 seconds after Start rather than immediately.
        Invoke("LoadRequiredSettings", 0.2f);
    }

    void LoadRequiredSettings()
    {
        LoadInputSettings();
        LoadGraphicsSettings();
    }

    void LoadInputSettings()
    {
        OptionsModel model = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;

        EventManager.TriggerEvent("optionsUpdateInputProperties", model);
    }

    void LoadGraphicsSettings()
    {
        GraphicsModel model = ModelManager.instance.GetModel("GraphicsOptionsModel") as GraphicsModel;

        // Bloom is set to off on every startup, whatever value was stored.
        model.SetBloom(false);

        Screen.fullScreen = model.GetFullscreenMode();
        // The quality level goes first, as it puts back its preset's queued frames.
        QualitySettings.SetQualityLevel(model.GetQualityLevel(), false);
        // A true flag limits the render queue to one frame; false allows two.
        QualitySettings.maxQueuedFrames = model.GetMaxQueuedFrames() ? 1 : 2;
        QualitySettings.masterTextureLimit = model.GetTextureResolution();
        // True waits one vertical blank per frame; false waits two, which halves the frame rate
        // against the display refresh.
        QualitySettings.vSyncCount = model.GetVSync() ? 1 : 2;
        QualitySettings.anisotropicFiltering = model.GetAnisotropicFiltering() ? AnisotropicFiltering.Enable : AnisotropicFiltering.Disable;
        int[] aa = { 0, 2, 4, 8 };
        // The stored index picks an MSAA sample count, for example index 2 gives 4 samples; an
        // index outside 0 to 3 throws IndexOutOfRangeException.
        QualitySettings.antiAliasing = aa[model.GetAntiAliasing()];

        // Mode 0 means all shadows, 1 hard only and 2 disabled; any other value leaves the current
        // shadow setting as it is.
        if (model.GetShadowMode() == 2)
        {
            QualitySettings.shadows = ShadowQuality.Disable;
        }
        else if (model.GetShadowMode() == 1)
        {
            QualitySettings.shadows = ShadowQuality.HardOnly;
        }
        else if (model.GetShadowMode() == 0)
        {
            QualitySettings.shadows = ShadowQuality.All;
        }
    }
}
