// Stand-in for the engine's standard image effects (Standard Assets) and, beside them, FrostEffect,
// PuppetEffect, CameraBrigthness, FogColor and EffectControllerDuringVideo: the camera image effects
// that the game's scripts drive. Their work is the renderer's, so here they keep only the state that
// the scripts set and read, and draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public partial class ScreenSpaceAmbientOcclusion : MonoBehaviour
    {
    }

    public partial class Bloom : MonoBehaviour
    {
    }

    public partial class ScreenOverlay : MonoBehaviour
    {
    }

    public partial class GlobalFog : MonoBehaviour
    {
    }

    public partial class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity;
        public float blur;
    }

    /// <summary>Frost over the camera, filling over the seconds given until removed.</summary>
    public partial class FrostEffect : MonoBehaviour
    {
        public bool effectOn { get; private set; }
        public float seconds { get; private set; }

        public void EnableEffect(float seconds)
        {
            effectOn = true;
            this.seconds = seconds;
        }

        public void RemoveEffect()
        {
            effectOn = false;
        }
    }

    /// <summary>Darkness around a point, held within a distance of it.</summary>
    public partial class PuppetEffect : MonoBehaviour
    {
        public bool effectOn { get; private set; }

        public void ToggleEffect(bool state, Vector3 position, float distanceToHold)
        {
            effectOn = state;
        }
    }

    public partial class CameraBrigthness : MonoBehaviour
    {
    }

    public partial class FogColor : MonoBehaviour
    {
    }

    public partial class EffectControllerDuringVideo : MonoBehaviour
    {
    }
}
