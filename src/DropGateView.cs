/*
 * Slides a networked gate between an open and a closed transform. Open and close events reach
 * every gate, and a gate reacts only when the event's first argument matches its own PhotonView
 * id. It then retargets, flips isOpen and plays the matching clip at the current sound-effect
 * volume.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView),typeof(AudioSource))]
public class DropGateView : Photon.PunBehaviour {

    public Transform openPosition;
    public Transform closePosition;

	public AudioClip gateOpenSound;
	public AudioClip gateCloseSound;

    [Space(5)]
    public float moveSpeed;
    public bool isOpen;

    private Transform targetPosition;
	private OptionsModel optionsModel;
	private AudioSource audioSource;


    // Use this for initialization
    void Start() {
        // The inspector value of isOpen picks the starting target, so a gate placed elsewhere
        // moves there over the first frames.
        targetPosition = isOpen ? openPosition:closePosition;
		optionsModel = ModelManager.instance.GetModel (typeof(OptionsModel).Name) as OptionsModel;
		audioSource = GetComponent<AudioSource> ();

        EventManager.StartListening(DungeonEventTypes.DROP_GATE_CLOSE, OnGateClose);
        EventManager.StartListening(DungeonEventTypes.DROP_GATE_OPEN, OnGateOpen);
    }

    private void OnDestroy()
    {
        EventManager.StopListening(DungeonEventTypes.DROP_GATE_CLOSE, OnGateClose);
        EventManager.StopListening(DungeonEventTypes.DROP_GATE_OPEN, OnGateOpen);
    }


    private void OnGateOpen(params object[] arg0)
    {
        if (photonView.viewID == (int)arg0[0])
        {
            targetPosition = openPosition;
            isOpen = true;
			PlayGateSound ();
        }
    }

    private void OnGateClose(params object[] arg0)
    {
        if (photonView.viewID == (int)arg0[0])
        {
            targetPosition = closePosition;
            isOpen = false;
			PlayGateSound ();
        }
    }

	private void PlayGateSound(){
		// Callers set isOpen before this call, so the clip reflects the new state.
		audioSource.clip = isOpen ? gateOpenSound : gateCloseSound; 
		audioSource.volume = optionsModel.GetSoundFXVolume ();
		audioSource.Play ();
	}

    // Update is called once per frame
    void Update() {
        if (transform.position != targetPosition.position)
        {
            // MoveTowards never overshoots, so the position eventually equals the target and
            // movement stops.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition.position, moveSpeed*Time.deltaTime);
        }
    }
}
