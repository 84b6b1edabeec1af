/*
 * Applies and toggles the camera's image effects in response to named EventManager events. Start
 * caches the effect components, then subscribes one handler per event, and OnDestroy unsubscribes
 * the same pairs. Frost and water handlers act only when the event's first argument equals the
 * local Photon player ID, so every client can receive the same event. Bloom and SSAO option
 * changes take effect only after "gameGameStarted" has set inGame. Every handler reads its
 * object[] payload by position and casts it, so senders must pass the expected types in the
 * expected order.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[RequireComponent(typeof(ScreenSpaceAmbientOcclusion))]
[RequireComponent(typeof(Bloom))]
[RequireComponent(typeof(FrostEffect))]
[RequireComponent(typeof(WaterEffect))]
[RequireComponent(typeof(VignetteAndChromaticAberration))]
[RequireComponent(typeof(ScreenOverlay))]
[RequireComponent(typeof(CameraBrigthness))]
[RequireComponent(typeof(FogColor))]
[RequireComponent(typeof(GlobalFog))]
[RequireComponent(typeof(EffectControllerDuringVideo))]
[RequireComponent(typeof(PuppetEffect))]
public class CameraEffectsController : MonoBehaviour
{
    ScreenSpaceAmbientOcclusion ssao;
    Bloom bloom;
    FrostEffect frostEffect;
    WaterEffect waterEffect;
    PuppetEffect puppetEffect;

    Camera camera;

    /// <summary>
    /// Starts false and becomes true on "gameGameStarted"; nothing in this class sets it back to
    /// false.
    /// </summary>
    bool inGame;

    void Start()
    {
        // add here new effect added in Standart Assets!
        ssao = GetComponent<ScreenSpaceAmbientOcclusion>();
        bloom = GetComponent<Bloom>();
        frostEffect = GetComponent<FrostEffect>();
        waterEffect = GetComponent<WaterEffect>();
        puppetEffect = GetComponent<PuppetEffect>();

        camera = GetComponent<Camera>();


        // Each subscription here has a matching StopListening in OnDestroy with the same handler,
        // and both must change together when an event is added.
        EventManager.StartListening("optionsBloomValueChanged", UpdateBloomEffect);
        EventManager.StartListening("optionsSSAOOptionsChanged", UpdateSSAOEffect);
        EventManager.StartListening("playerStartCameraFrostEffect", OnFrostEffectStart);
        EventManager.StartListening("playerRemoveCameraFrostEffect", OnFrostEffectRemove);
        EventManager.StartListening("playerStartCameraWaterEffect", OnWaterEffectStart);
        EventManager.StartListening("playerRemovecameraWaterEffect", OnWaterEffectRemove);
        EventManager.StartListening("THEATER_PUZZLE_TOGGLE_PUPPET_DARKNESS", OnPuppetEffectToggled);
        EventManager.StartListening("optionsFieldOfViewChanged", UpdateFoV);
        EventManager.StartListening("gameGameStarted", SetState);
    }

    void OnDestroy()
    {
        EventManager.StopListening("optionsBloomValueChanged", UpdateBloomEffect);
        EventManager.StopListening("optionsSSAOOptionsChanged", UpdateSSAOEffect);
        EventManager.StopListening("playerStartCameraFrostEffect", OnFrostEffectStart);
        EventManager.StopListening("playerRemoveCameraFrostEffect", OnFrostEffectRemove);
        EventManager.StopListening("playerStartCameraWaterEffect", OnWaterEffectStart);
        EventManager.StopListening("playerRemovecameraWaterEffect", OnWaterEffectRemove);
        EventManager.StopListening("THEATER_PUZZLE_TOGGLE_PUPPET_DARKNESS", OnPuppetEffectToggled);
        EventManager.StopListening("optionsFieldOfViewChanged", UpdateFoV);
        EventManager.StopListening("gameGameStarted", SetState);
    }

    void SetState(object[] arg0)
    {
        inGame = true;
    }

    void UpdateFoV(object[] fov)
    {
        // fov[0] must be a boxed float; a boxed int or double makes the unboxing cast throw
        // InvalidCastException.
        camera.fieldOfView = (float)fov[0];
    }

    void OnPuppetEffectToggled(object[] arg0)
    {
        // The payload is [0] bool for on or off, [1] a world position and [2] a float distance,
        // all passed through to PuppetEffect.ToggleEffect unchanged.
        bool state = (bool)arg0[0];
        Vector3 position = (Vector3)arg0[1];
        float distToHold = (float)arg0[2];

        puppetEffect.ToggleEffect(state, position, distToHold);
    }

    void OnFrostEffectStart(object[] arg0)
    {
        // arg0[0] is the target player's ID and arg0[1] a float for EnableEffect; with a local ID
        // of 1, an event for player 2 does nothing here.
        if ((int)arg0[0] == PhotonNetwork.player.ID)
        {
            frostEffect.EnableEffect((float)arg0[1]);
        }
    }

    void OnFrostEffectRemove(object[] arg0)
    {
        if ((int)arg0[0] == PhotonNetwork.player.ID)
        {
            frostEffect.RemoveEffect();
        }
    }

    void OnWaterEffectStart(object[] arg0)
    {
        if ((int)arg0[0] == PhotonNetwork.player.ID)
        {
            waterEffect.EnableEffect((float)arg0[1]);
        }
    }

    void OnWaterEffectRemove(object[] arg0)
    {
        if((int)arg0[0] == PhotonNetwork.player.ID)
        {
            waterEffect.RemoveEffect();
        }
    }

    //---Options---

    void UpdateBloomEffect(object[] value)
    {
        // Changes that arrive before the game starts are dropped, not queued, so the effect keeps
        // whatever enabled state it already had.
        if (!inGame)
            return;

        bloom.enabled = (bool)value[0];
    }

    void UpdateSSAOEffect(object[] value)
    {
        if (!inGame)
            return;

        ssao.enabled = (bool)value[0];
    }
}
