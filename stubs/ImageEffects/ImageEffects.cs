// Stand-in for the engine's standard image effects (Standard Assets) and the camera effects the game
// requires beside them: renderer parts that keep the state the game sets and draw nothing.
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
        public Vector3 position { get; private set; }
        public float distanceToHold { get; private set; }

        public void ToggleEffect(bool state, Vector3 position, float distanceToHold)
        {
            effectOn = state;
            this.position = position;
            this.distanceToHold = distanceToHold;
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
