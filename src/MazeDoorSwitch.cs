/*
 * Coloured lever. Each interaction raises the switch-pulled event with its colour, plays the pull
 * animation and sound, and toggles every linked drop gate: open gates are sent close and closed
 * gates are sent open, addressed by view id. A lever marked as a confetti lever also counts pulls
 * and, a single time, plays its confetti particles and sound and raises an achievement event.
 */
using UnityEngine;

public class MazeDoorSwitch : MonoBehaviour, IInteractable {

    public enum MAZE_DOOR_SWITCH_TYPE
    { 
        RED,
        BLUE,
        GREEN,
        WHITE
    }

    public DropGateView[] linkedGates;
    public MAZE_DOOR_SWITCH_TYPE switchType;
    public float interactionDistance;
    public string useIndicator;
    public Animator animator;

    public bool isConfettiLever;
	public int pullLeverAmountBeforeConfettiLaunch;
	public GameObject[] confettiArray;


    private int confettiCounter;
    private bool confettiTriggered;

	private AudioSource confettiAudioSource;

    // Use this for initialization
    void Start() {
		// Volume tracking is set up only when this object has an AudioSource.
		if(gameObject.GetComponent<AudioSource>() != null){
			confettiAudioSource = gameObject.GetComponent<AudioSource>();
			OptionsModel om = (OptionsModel)ModelManager.instance.GetModel (typeof(OptionsModel).Name);
			confettiAudioSource.volume = om.GetSoundFXVolume();
			EventManager.StartListening ("optionsSFXVolumeChanged", OnSoundFXChanged);
		}
        
	}

	void OnDestroy() {
		EventManager.StopListening ("optionsSFXVolumeChanged", OnSoundFXChanged);
	}

    public float GetInteractDistance()
    {
        return interactionDistance;
    }


    public string GetUseIndicator()
    {
        return useIndicator;
    }

    public bool IsInteractable()
    {
        return true;
    }


    public void OnInteraction(int playerPhotonId)
    {
        if (isConfettiLever)
        {
            confettiCounter++;

            // The comparison is strictly greater: with pullLeverAmountBeforeConfettiLaunch set to
            // 3, confetti fires on the fourth pull. confettiTriggered keeps it from firing again.
            if (confettiCounter > pullLeverAmountBeforeConfettiLaunch && !confettiTriggered)
            {
                Debug.Log("Launch confetti");

                confettiTriggered = true;

                EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "RED_LEVER_EASTER_EGG");

                foreach (GameObject confetti in confettiArray)
                {
                    confetti.GetComponent<ParticleSystem>().Play();
                }

				if (gameObject.GetComponent<AudioSource> () != null) {
					confettiAudioSource.Play ();
				}

            }

        }

        // Raised before the gates toggle; DungeonPuzzleController records this colour in order.
        EventManager.TriggerEvent(DungeonEventTypes.DROP_GATE_SWITCH_PULLED, switchType);
        animator.SetTrigger("pull");
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.DUNGEON_LEVER, transform.position);

        foreach (DropGateView gate in linkedGates)
        {
        
            // The gate's current isOpen decides which event is sent, so pulling toggles the gate
            // rather than setting it. DropGateView flips isOpen when it handles the event.
            if (gate.isOpen)
            {
                EventManager.TriggerEvent(DungeonEventTypes.DROP_GATE_CLOSE, gate.photonView.viewID);
            }
            else
            {
                EventManager.TriggerEvent(DungeonEventTypes.DROP_GATE_OPEN, gate.photonView.viewID);
            }
            
        }
    }

    public void OnPointedAt()
    {
        
    }

    public void OnPointedAtLeave()
    {
        
    }

	private void OnSoundFXChanged(params object[] arg0)
	{
		// The event's first argument is the new volume as a float.
		confettiAudioSource.volume = (float)arg0[0];
	}
}
