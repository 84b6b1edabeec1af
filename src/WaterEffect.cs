/*
 * Darkens the camera's vignette while the player is under water and raises a drowning event once
 * it is full. EnableEffect and RemoveEffect each cancel the other's repeating step before starting
 * their own, so only one direction runs at a time, and both need Start to have fetched the
 * vignette.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(VignetteAndChromaticAberration))]
public class WaterEffect : MonoBehaviour {
    public float timeBeforeDrowning;
    public float stepInterval = 0.5f;

    private float vignetteStep;

    private VignetteAndChromaticAberration vignette;

    // Start is called before the first frame update
    void Start() {
        vignette = GetComponent<VignetteAndChromaticAberration>();
        vignette.intensity = 0f;
        // At the default 0.5 s stepInterval, two steps per second fill the vignette in about
        // timeBeforeDrowning seconds: 5 gives a step of 0.1 and the drowning event near the tenth
        // call.
        vignetteStep = 1f / (timeBeforeDrowning * 2);
    }

    public void EnableEffect(float seconds) {
        vignette.blur = 1f;
        CancelInvoke("DecreaseVignette");
        InvokeRepeating("IncreaseVignette", stepInterval, stepInterval);
    }

    public void RemoveEffect() {
        vignette.blur = 0f;
        CancelInvoke("IncreaseVignette");
        InvokeRepeating("DecreaseVignette", stepInterval, stepInterval);
    }

    public void IncreaseVignette() {
        if (vignette.intensity + vignetteStep >= 1f) {
            CancelInvoke("IncreaseVignette");
            // Raised once, because the repeating step was cancelled on the line above.
            EventManager.TriggerEvent("WaterPuzzlePLAYER_DROWNED");
        } else {
            vignette.intensity += vignetteStep;
        }
    }

    public void DecreaseVignette() {
        if (vignette.intensity <= 0f) {
            CancelInvoke("DecreaseVignette");
        } else {
            // Each call moves four steps, so the vignette fades about four times faster than it
            // grew.
            vignette.intensity = Mathf.MoveTowards(vignette.intensity, 0f, vignetteStep * 4f);
        }
    }
}
