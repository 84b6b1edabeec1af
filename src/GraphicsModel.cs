/*
 * Stores the graphics options as a versioned save model. The constructor sets version 1 and the
 * defaults of a fresh save, and the getters and setters each read or write one field. ModelManager
 * builds this model fresh, then either replaces it with a saved copy of the same version or passes
 * the saved copy to UpgradeModel on the fresh one.
 */
using UnityEngine;

/// <summary>
/// Stored graphics options. The constructor values are the defaults for a fresh save.
/// </summary>
[System.Serializable]
public class GraphicsModel : SaveModel
{
    /// <summary>
    /// ModelManager stores the model under this key, and the save file is named with this ID plus
    /// ".xml".
    /// </summary>
    public const string ID = "GraphicsOptionsModel";

    // 0 = all shadows, 1 = hard only, 2 = none
    int shadowMode;
    bool fullscreenMode;
    // True allows 1 queued frame, false 2
    bool maxQueuedFrames;
    // 0 = fastest, 5 = best
    int qualityLevel;
    // 0 = full resolution, 3 = 1/8th resolution
    int textureResolution;
    // Index 0-3 into 0, 2, 4 and 8 samples
    int antiAliasing;
    bool vSync;
    bool anisotropicFiltering;
    bool ssao;
    bool bloom;

    public GraphicsModel() : base()
    {
        // ModelManager's LoadModel compares this version with the saved one. A mismatch sends the
        // saved model to UpgradeModel instead of using it as it is.
        version = 1;
        shadowMode = 0;
        fullscreenMode = true;
        maxQueuedFrames = true;
        // The range is 0 to 5, so a fresh save starts one step below best.
        qualityLevel = 4;
        textureResolution = 0;
        // Index 2 picks the third entry of 0, 2, 4 and 8, so a fresh save starts with 4 samples.
        antiAliasing = 2;
        vSync = true;
        anisotropicFiltering = true;
        ssao = true;
        bloom = false;
    }

    public int GetShadowMode()
    {
        return shadowMode;
    }

    public bool GetFullscreenMode()
    {
        return fullscreenMode;
    }

    public bool GetMaxQueuedFrames()
    {
        return maxQueuedFrames;
    }

    public int GetQualityLevel()
    {
        return qualityLevel;
    }

    public int GetTextureResolution()
    {
        return textureResolution;
    }

    public int GetAntiAliasing()
    {
        return antiAliasing;
    }

    public bool GetVSync()
    {
        return vSync;
    }

    public bool GetAnisotropicFiltering()
    {
        return anisotropicFiltering;
    }

    public void SetShadowMode(int value)
    {
        shadowMode = value;
    }

    public void SetMaxQueuedFrames(bool value)
    {
        maxQueuedFrames = value;
    }

    public void SetQualityLevel(int value)
    {
        qualityLevel = value;
    }

    public void SetTextureResolution(int value)
    {
        textureResolution = value;
    }

    public void SetAntiAliasing(int value)
    {
        antiAliasing = value;
    }

    public void SetAnisotropicFiltering(bool value)
    {
        anisotropicFiltering = value;
    }

    public void SetSSAO(bool value)
    {
        ssao = value;
    }

    public void SetBloom(bool value)
    {
        bloom = value;
    }

    /// <summary>
    /// oldVersion must be a GraphicsModel, or the cast throws InvalidCastException. Every stored
    /// option is copied.
    /// </summary>
    public override void UpgradeModel(SaveModel oldVersion)
    {
        GraphicsModel old = (GraphicsModel)oldVersion;
        // Version is not copied, so the upgraded model keeps this constructor's version 1, and
        // SaveData writes that version back.
        shadowMode = old.shadowMode;
        fullscreenMode = old.fullscreenMode;
        maxQueuedFrames = old.maxQueuedFrames;
        qualityLevel = old.qualityLevel;
        textureResolution = old.textureResolution;
        antiAliasing = old.antiAliasing;
        vSync = old.vSync;
        anisotropicFiltering = old.anisotropicFiltering;
        ssao = old.ssao;
        bloom = old.bloom;
    }
}
