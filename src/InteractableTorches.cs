/*
 * Torch that switches its particles and light on or off with each interaction and plays the
 * extinguish or light sound for the state it leaves. It is always interactable and does nothing
 * when pointed at. The switch happens only on this client, because no network call is made.
 */
using UnityEngine;

public class InteractableTorches : MonoBehaviour, IInteractable
{
    public GameObject particles;
    public GameObject torchLight;
    public bool isOn;

    public float interactionDistance;
    public string useIndicator;

    private void Awake()
    {
        // Awake applies the inspector's isOn so the scene starts out matching it.
        particles.SetActive(isOn);
        torchLight.SetActive(isOn);
    }

    #region IInteractable implementation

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
        if (isOn)
            OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.EXTINGUISH_TORCH, transform.position);
        else
            OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.LIT_TORCH, transform.position);
        isOn = !isOn;
        particles.SetActive(isOn);
        torchLight.SetActive(isOn);
    }

    public void OnPointedAt()
    {

    }

    public void OnPointedAtLeave()
    {

    }

    #endregion
}
