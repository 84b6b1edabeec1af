/*
 * A networked switch that toggles a red light on every client and reports the new state through an
 * event. An interaction plays the switch sound locally and sends an RPC to all clients. Each
 * client flips its own lightIsOn, shows or hides the light, sets the animator trigger and raises
 * the toggled event with the new state.
 */
using UnityEngine;

public class TheaterRedLightSwitch : Photon.PunBehaviour, IInteractable {
    public float interactionDistance;
    public string useIndicator;
    public GameObject redLight;
    public Animator switchAnimator;
    private bool lightIsOn;
    
	// Use this for initialization
	void Start () {
        // lightIsOn starts false, so the light begins hidden and the Off trigger is set.
        redLight.SetActive(lightIsOn);

        if (lightIsOn) {
            switchAnimator.SetTrigger("On");
        } else {
            switchAnimator.SetTrigger("Off");
        }
    }
	
    public float GetInteractDistance() {
        return interactionDistance;
    }

    public string GetUseIndicator() {
        return useIndicator;
    }

    public bool IsInteractable() {
        return true;
    }

    public void OnInteraction(int playerPhotonId) {
        base.photonView.RPC("OnRedLightSwitchInteractionRPC", PhotonTargets.All);
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.THEATER_SPOTLIGHT_SWITCH, this.transform.position);
    }

    [PunRPC]
    private void OnRedLightSwitchInteractionRPC() {
        // Each client flips its own copy, so the clients agree only if they all start from the
        // same value and receive every toggle.
        lightIsOn = !lightIsOn;

        redLight.SetActive(lightIsOn);

        if (lightIsOn) {
            switchAnimator.SetTrigger("On");
            // The spotlight sound plays only when the light turns on, at the light's position.
            OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.THEATER_SPOTLIGHT_ON, this.redLight.transform.position);
        } else {
            switchAnimator.SetTrigger("Off");
        }

        EventManager.TriggerEvent("THEATER_PUZZLE_RED_LIGHT_SWITCH_TOGGLED", new object[] { lightIsOn });
    }

    public void OnPointedAt() {
        
    }

    public void OnPointedAtLeave() {
        
    }
}
