using UnityEngine;

/// <summary>
/// A floor plate that reports steps by view ID so the controller can look it up with
/// PhotonView.Find.
/// </summary>
public class SpikePressurePlateSlotView : Photon.PunBehaviour
{
    // ID that should be reported to the spike puzzle controller 
    public int slotID;

    // A reference to the spikes game object
    public GameObject spikes;

    // A reference to the animator
    private Animator spikeAnimator;

    // Start is called before the first frame update
    void Start()
    {
        // The spikes object must have an Animator with a "Raise" trigger.
        spikeAnimator = spikes.GetComponent<Animator>();
    }

   public void RaiseSpikes()
    {
        // Raise the spikes
        spikeAnimator.SetTrigger("Raise");
       
        // Play the sound effect
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.RAISE_SPIKES, gameObject.transform.position);

    }

    // Triggered when the character climbs on top of a pressure plate
    private void OnTriggerEnter(Collider collider)
    {
        // Important: Attention only to the player's collider not his navmesh that also has a collider
        if (collider.gameObject.tag == "Player")
        {
            // The player collider must carry a PhotonView, or this line throws.
            EventManager.TriggerEvent(SpikeEventTypes.PLAYER_STEPPED_ON_SPIKE_PRESSURE_PLATE, photonView.viewID, collider.gameObject.GetComponent<PhotonView>().viewID);
        }
    }
}
