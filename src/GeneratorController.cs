/*
 * Runs the generator's state changes and audio, with turning on synchronised over Photon.
 * Completing the barometer or turning off raises the crank toggle and plays the humming loop.
 * Using the crank sends ToggleGeneratorRPC(true) to all clients, and each client then raises
 * GENERATOR_TURNED_ON locally. Turning on raises snow intensity 10 with the local player ID, plays
 * a warm-up clip followed by the on loop, and unlocks each listed door by its Photon view ID. The
 * audio source volume follows the options model.
 */
using UnityEngine;

public class GeneratorController : Photon.MonoBehaviour
{
    public float minSecondsGeneratorTurnsOff;
    public float maxSecondsGeneratorTurnsOff;
    public DoorView[] doorsOpenedOnPowerTurnedOn;

    private AudioSource audioSource;
    public AudioClip generatorHummingLoop;
    public AudioClip generatorOnLoop;
    public AudioClip generatorWarmingUpSound;

    private OptionsModel optionsModel;

    private void Start()
    {
        EventManager.StartListening(ChessPuzzleEventTypes.GENERATOR_BAROMETER_COMPLETED, OnBarometerCompleted);
        EventManager.StartListening(ChessPuzzleEventTypes.GENERATOR_TURNED_OFF, OnGeneratorTurnedOff);
        EventManager.StartListening(ChessPuzzleEventTypes.GENERATOR_CRANK_USED, OnGeneratorCrankUsed);
        EventManager.StartListening(ChessPuzzleEventTypes.GENERATOR_TURNED_ON, OnGeneratorTurnedOn);
        EventManager.StartListening("optionsSFXVolumeChanged", OnSfxVolumeChanged);

        audioSource = GetComponent<AudioSource>();
        optionsModel = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;

        // Start must run before any handler, because audioSource and optionsModel are assigned
        // here and used by every sound method.
        audioSource.volume = optionsModel.GetSoundFXVolume();
    }

    private void OnDestroy()
    {
        EventManager.StopListening(ChessPuzzleEventTypes.GENERATOR_BAROMETER_COMPLETED, OnBarometerCompleted);
        EventManager.StopListening(ChessPuzzleEventTypes.GENERATOR_TURNED_OFF, OnGeneratorTurnedOff);
        EventManager.StopListening(ChessPuzzleEventTypes.GENERATOR_CRANK_USED, OnGeneratorCrankUsed);
        EventManager.StopListening(ChessPuzzleEventTypes.GENERATOR_TURNED_ON, OnGeneratorTurnedOn);
        EventManager.StopListening("optionsSFXVolumeChanged", OnSfxVolumeChanged);
    }

    private void OnSfxVolumeChanged(object[] arg0)
    {
        audioSource.volume = optionsModel.GetSoundFXVolume();
    }

    [PunRPC]
    void ToggleGeneratorRPC(bool isOn)
    {
        if (isOn)
        {
            EventManager.TriggerEvent(ChessPuzzleEventTypes.GENERATOR_TURNED_ON);
        }
        else
        {
            EventManager.TriggerEvent(ChessPuzzleEventTypes.GENERATOR_TURNED_OFF);
        }
    }

    private void OnGeneratorTurnedOn(object[] arg0)
    {
        EventManager.TriggerEvent(ChessPuzzleEventTypes.SET_SNOW_PARTICLE_INTENSITY, 10f, PhotonNetwork.player.ID);
        Debug.Log("Generator turned on.");
        PlayGeneratorTurnedOnSounds();
        // Each entry must be non-null and carry a PhotonView, since both are dereferenced to get
        // the view ID.
        for (var i = 0; i < doorsOpenedOnPowerTurnedOn.Length; i++)
        {
            EventManager.TriggerEvent(InteractionEventTypes.DOOR_UNLOCK,
                doorsOpenedOnPowerTurnedOn[i].gameObject.GetComponent<PhotonView>().viewID, true);
        }
    }

    private void OnGeneratorCrankUsed(object[] arg0)
    {
        // Because the RPC targets All, the local client turns on through the same RPC path as
        // every other client.
        photonView.RPC("ToggleGeneratorRPC", PhotonTargets.All, true);

        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.GENERATOR_LEVER_USE, transform.position);
    }

    private void OnBarometerCompleted(object[] arg0)
    {
        EventManager.TriggerEvent(ChessPuzzleEventTypes.GENERATOR_CRANK_TOGGLE, true);
        PlayHummingLoop();
    }
    
    private void OnGeneratorTurnedOff(object[] arg0)
    {
        // Handled the same way as barometer completion, so the crank toggle and humming loop are
        // raised again after a shutdown.
        EventManager.TriggerEvent(ChessPuzzleEventTypes.GENERATOR_CRANK_TOGGLE, true);
        PlayHummingLoop();
    }

    void PlayHummingLoop()
    {
        // Replacing the clip stops any warm-up or on loop that was playing.
        audioSource.clip = generatorHummingLoop; 
        audioSource.loop = true;
        audioSource.Play();
    }

    void PlayGeneratorTurnedOnSounds()
    {
        audioSource.clip = generatorWarmingUpSound;
        audioSource.loop = false;
        audioSource.Play();

        // The delay equals the warm-up clip length, so the on loop starts as the warm-up ends.
        // Invoke finds the method by name, so the string must match PlayerGeneratorOnLoop.
        Invoke("PlayerGeneratorOnLoop", generatorWarmingUpSound.length);
    }

    void PlayerGeneratorOnLoop()
    {
        audioSource.clip = generatorOnLoop;
        audioSource.loop = true;
        audioSource.Play();
    }
}
