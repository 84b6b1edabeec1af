/*
 * Benchmarks the frame rate after switching to the top graphics settings, then lowers quality one
 * setting at a time until the average frame rate reaches minimumFps. StartTest begins sampling
 * through InvokeRepeating, StartFPSTesting records the smoothed fps once per timeStep,
 * CalculateAverageFPS judges the run, and LowerQualitySettings applies the next cut and restarts
 * sampling. Each change is written both to Unity's QualitySettings and to the shared
 * GraphicsModel, then announced through EventManager so listeners refresh. qualityStep holds the
 * position on that ladder, and StartTest sets it to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoQualityChooser : MonoBehaviour {

    public int minimumFps;
    public float testTime;
    public float sampleSize;
    public GameObject testPanel;

    private GraphicsModel graphicsModel;

    /// <summary>
    /// Smoothed frame time in seconds, written in Update and read in FixedUpdate.
    /// </summary>
    private float deltaTime = 0f;
    private float fps;
    private float timeStep;
    private float[] sampleData;
    private int currentSample;
    private float totalFPS;
    private float avarageFPS;
    private int qualityStep;

    private void Start() {

        graphicsModel = ModelManager.instance.GetModel("GraphicsOptionsModel") as GraphicsModel;
    }

    private void Update() {

        // Exponential moving average: each frame moves the value 10% toward the latest frame time,
        // so 0.020 with a 0.030 frame gives 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    private void FixedUpdate() {

        fps = 1.0f / deltaTime;
    }

    public void StartTest() {

        testPanel.SetActive(true);
        SetToHighestSettings();
        qualityStep = 1;
        sampleData = new float[(int) sampleSize];
        currentSample = 0;
        // Spreads the samples evenly over testTime, so 10 seconds and 20 samples take one sample
        // every 0.5 seconds.
        timeStep = testTime / sampleSize;

        InvokeRepeating("StartFPSTesting", 0f, timeStep);
    }

    private void SetToHighestSettings() {

        // The model takes its own index values here: Unity level 5 goes with model level 4, and 8x
        // antialiasing with model index 3.
        QualitySettings.SetQualityLevel(5, false);
        graphicsModel.SetQualityLevel(4);
        QualitySettings.antiAliasing = 8;
        graphicsModel.SetAntiAliasing(3);
        graphicsModel.SetSSAO(true);
        EventManager.TriggerEvent(OptionEventTypes.SSAO_VALUE_CHANGED, true);
        EventManager.TriggerEvent(OptionEventTypes.GRAPHICS_OPTIONS_UPDATED);
    }

    private void StartFPSTesting() {

        // With zero delay, the call after the last sample stores nothing and ends the run, so one
        // run makes sampleSize plus one calls.
        if(currentSample == sampleSize) {
            CancelInvoke();
            CalculateAverageFPS();
            return;
        }

        sampleData[currentSample] = fps;
        currentSample++;
    }

    private void CalculateAverageFPS() {

        // totalFPS is a field that adds up across calls, which is why both outcomes below reset it
        // before any further run.
        for(int i = 0; i < sampleData.Length; i++) {
            totalFPS += sampleData[i];
        }

        avarageFPS = totalFPS / sampleSize;

        if(avarageFPS < minimumFps) {
            LowerQualitySettings();
        } else {
            testPanel.SetActive(false);
            avarageFPS = 0;
            totalFPS = 0;
            sampleData = new float[(int) sampleSize];
            currentSample = 0;
        }
    }

    private void LowerQualitySettings() {

        avarageFPS = 0;
        totalFPS = 0;
        sampleData = new float[(int) sampleSize];
        currentSample = 0;

        // Each failed run applies one more cut: 4x antialiasing, then SSAO off, 2x, quality level
        // 3, no antialiasing, and finally the lowest preset.
        if(qualityStep == 1) {
            qualityStep++;
            QualitySettings.antiAliasing = 4;
            graphicsModel.SetAntiAliasing(2);
            InvokeRepeating("StartFPSTesting", 0f, timeStep);
            EventManager.TriggerEvent(OptionEventTypes.GRAPHICS_OPTIONS_UPDATED);

        } else if(qualityStep == 2) {
            qualityStep++;
            graphicsModel.SetSSAO(false);
            EventManager.TriggerEvent(OptionEventTypes.SSAO_VALUE_CHANGED, false);
            InvokeRepeating("StartFPSTesting", 0f, timeStep);
            EventManager.TriggerEvent(OptionEventTypes.GRAPHICS_OPTIONS_UPDATED);

        } else if(qualityStep == 3) {
            qualityStep++;
            QualitySettings.antiAliasing = 2;
            graphicsModel.SetAntiAliasing(1);
            InvokeRepeating("StartFPSTesting", 0f, timeStep);
            EventManager.TriggerEvent(OptionEventTypes.GRAPHICS_OPTIONS_UPDATED);

        } else if(qualityStep == 4) {
            qualityStep++;
            QualitySettings.SetQualityLevel(3, false);
            graphicsModel.SetQualityLevel(3);
            InvokeRepeating("StartFPSTesting", 0f, timeStep);
            EventManager.TriggerEvent(OptionEventTypes.GRAPHICS_OPTIONS_UPDATED);

        } else if(qualityStep == 5) {
            qualityStep++;
            QualitySettings.antiAliasing = 0;
            graphicsModel.SetAntiAliasing(0);
            InvokeRepeating("StartFPSTesting", 0f, timeStep);
            EventManager.TriggerEvent(OptionEventTypes.GRAPHICS_OPTIONS_UPDATED);

        } else if(qualityStep == 6) {
            // The last step changes several settings at once, hides the panel and starts no
            // further run; no branch handles qualityStep 7.
            qualityStep++;
            QualitySettings.SetQualityLevel(0, false);
            graphicsModel.SetQualityLevel(0);

            QualitySettings.shadows = ShadowQuality.HardOnly;
            graphicsModel.SetShadowMode((int)ShadowQuality.HardOnly);

            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
            graphicsModel.SetAnisotropicFiltering(false);

            QualitySettings.maxQueuedFrames = 2;
            // false is paired with two queued frames, as Unity's maxQueuedFrames is set just
            // above.
            graphicsModel.SetMaxQueuedFrames(false);

            QualitySettings.masterTextureLimit = 2;
            graphicsModel.SetTextureResolution(2);

            EventManager.TriggerEvent(OptionEventTypes.GRAPHICS_OPTIONS_UPDATED);
            testPanel.SetActive(false);
        }
    }

}
