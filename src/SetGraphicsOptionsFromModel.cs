using UnityEngine;

public class SetGraphicsOptionsFromModel : MonoBehaviour {

    private GraphicsModel graphicsModel;

	void Start () {

        graphicsModel = ModelManager.instance.GetModel("GraphicsOptionsModel") as GraphicsModel;

        LoadGraphicsSettingsFromModel();
	}
	
    /// <summary>
    /// Reads each stored value from the graphics model once at Start and pushes it into the Unity
    /// settings.
    /// </summary>
    private void LoadGraphicsSettingsFromModel() {
        // The quality level goes first, as it puts back its preset's shadows and queued frames.
        SetQualityLevelFromModel();
        SetShadowQualityFromModel();
        SetFullscreenModeFromModel();
        SetMQFFromModel();
        SetTextureQualityFromModel();
        SetAntiAliasingFromModel();
        SetVsyncFromModel();
        SetAnisotropicFilteringFromModel();
    }

    // Shadow Settings 0 = soft and hard, 1 = hard only, 2 = none
    private void SetShadowQualityFromModel() {

        // Values outside 0 to 2 leave the current shadow setting unchanged.
        if (graphicsModel.GetShadowMode() == 2) {
            QualitySettings.shadows = ShadowQuality.Disable;

        } else if (graphicsModel.GetShadowMode() == 1) {
            QualitySettings.shadows = ShadowQuality.HardOnly;

        } else if (graphicsModel.GetShadowMode() == 0) {
            QualitySettings.shadows = ShadowQuality.All;
        }
    }

    // Sets the fullscreen mode
    private void SetFullscreenModeFromModel() {
        Screen.fullScreen = graphicsModel.GetFullscreenMode();
    }

    // Sets the Maximum queued frames that are aloud
    private void SetMQFFromModel() {
        // A stored true allows 1 queued frame, and false allows 2.
        QualitySettings.maxQueuedFrames = (graphicsModel.GetMaxQueuedFrames()) ? 1 : 2;
    }

    // sets the quality level of the gameplay 0 = fastest, 5 = best
    private void SetQualityLevelFromModel() {
        QualitySettings.SetQualityLevel(graphicsModel.GetQualityLevel(), false);
    }

    // sets the texture resolution 0 = Full Resolution, 3 = 1/8th resolution
    private void SetTextureQualityFromModel() {
        // Each step halves texture size, so 2 gives quarter resolution.
        QualitySettings.masterTextureLimit = graphicsModel.GetTextureResolution();
    }

    // Sets the amount of antialiasing 0 = none, 3 = 8x multiple samples
    private void SetAntiAliasingFromModel() {
        int[] antiaSettings = {0, 2, 4, 8};
        // The stored value indexes this table, so 2 gives 4x, and values outside 0 to 3 throw.
        QualitySettings.antiAliasing = antiaSettings[graphicsModel.GetAntiAliasing()];
    }

    // Vertical Syncronous 0 = Off, 1 = On
    private void SetVsyncFromModel() {
        QualitySettings.vSyncCount = (graphicsModel.GetVSync()) ? 1 : 0;
    }

    // Anisotropic filtering 0 = Off, 1 on.
    private void SetAnisotropicFilteringFromModel() {
        QualitySettings.anisotropicFiltering = (graphicsModel.GetAnisotropicFiltering()) ? AnisotropicFiltering.ForceEnable : AnisotropicFiltering.Disable;
    }


}
