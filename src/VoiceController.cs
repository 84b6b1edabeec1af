/*
 * Gates a player's voice chat behind a walkie-talkie. The audio source starts muted; the recorder
 * starts transmitting when this player's walkie opens and stops when it closes. Local open and
 * close events are ignored until a pickup event names this object's view, and after that they
 * become RPCs run on this object on every client. Opening one's own walkie unmutes it unless the
 * other walkie is open. When the event names another view, this object plays the turn-off sound
 * and stays muted until that other walkie closes.
 */
using UnityEngine;

public class VoiceController : Photon.PunBehaviour
{
    private PhotonVoiceRecorder voiceRecorder;
    private AudioSource audioSource;
    private OptionsModel optionsModel;
    private bool walkieTalkiePickedUp;
    /// <summary>
    /// Set only through RPCs, so every client holds the same value for this object.
    /// </summary>
    public bool walkieTalkieOtherOpen = false;

    void Start()
    {
        voiceRecorder = GetComponent<PhotonVoiceRecorder>();
        audioSource = GetComponent<AudioSource>();

        optionsModel = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;

        audioSource.volume = 0f;

        EventManager.StartListening("playerWALKIE_TALKIE_OPEN", OnWalkieTalkieOpen);
        EventManager.StartListening("playerWALKIE_TALKIE_CLOSE", OnWalkieTalkieClose);
        EventManager.StartListening("playerWalkieTalkiePickup", OnWalkieTalkiePickup);
        EventManager.StartListening("optionsPushToTalkVolumeChanged", UpdateVolume);
    }

    private void OnDestroy()
    {
        EventManager.StopListening("playerWALKIE_TALKIE_OPEN", OnWalkieTalkieOpen);
        EventManager.StopListening("playerWALKIE_TALKIE_CLOSE", OnWalkieTalkieClose);
        EventManager.StopListening("playerWalkieTalkiePickup", OnWalkieTalkiePickup);
        EventManager.StopListening("optionsPushToTalkVolumeChanged", UpdateVolume);
        
        // Leaving the voice network when the own player's object is destroyed.
        if (photonView.isMine)
            PhotonVoiceNetwork.Disconnect();


    }

    void UpdateVolume(object[] value)
    {
        // As on opening: heard only while this walkie is open and the other one is not.
        if (voiceRecorder.Transmit && !walkieTalkieOtherOpen)
            audioSource.volume = (float)value[0];
    }

    /// <summary>
    /// Example: a pickup event with arg0[0] = 1001 marks only the VoiceController whose view ID is
    /// 1001.
    /// </summary>
    void OnWalkieTalkiePickup(object[] arg0)
    {
        if (isMine(arg0))
        {
            walkieTalkiePickedUp = true;
        }
    }

    void OnWalkieTalkieOpen(object[] arg0)
    {
        if (!walkieTalkiePickedUp) return;

        if (isMine(arg0))
        {
            photonView.RPC("OnWalkieTalkieOpenRPC", PhotonTargets.All);
        }
        else
        {
            photonView.RPC("OnSecondWalkieOpenRPC", PhotonTargets.All);

        }
    }

    [PunRPC]
    public void OnWalkieTalkieOpenRPC()
    {
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.WALKIE_TALKIE_TURN_ON, transform.position);
        // Unmutes only if the other walkie is not open; transmitting starts either way.
        if (!walkieTalkieOtherOpen)
            audioSource.volume = optionsModel.GetVoiceChatVolume();


        voiceRecorder.Transmit = true;
    }

    [PunRPC]
    public void OnSecondWalkieOpenRPC()
    {
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.WALKIE_TALKIE_TURN_OFF, transform.position);

        walkieTalkieOtherOpen = true;
        audioSource.volume = 0f;
    }

    void OnWalkieTalkieClose(object[] arg0)
    {
        if (!walkieTalkiePickedUp) return;

        if (isMine(arg0))
        {
            photonView.RPC("OnWalkieTalkieCloseRPC", PhotonTargets.All);
        }
        else
        {
            photonView.RPC("OnSecondWalkieCloseRPC", PhotonTargets.All);

        }

    }

    [PunRPC]
    public void OnWalkieTalkieCloseRPC()
    {
        voiceRecorder.Transmit = false;
        audioSource.volume = 0f;
    }
    [PunRPC]
    public void OnSecondWalkieCloseRPC()
    {
        // Restores the voice volume without checking Transmit, unlike UpdateVolume.
        audioSource.volume = optionsModel.GetVoiceChatVolume();
        walkieTalkieOtherOpen = false;
    }

 
    private bool isMine(object[] arg0)
    {
        // arg0[0] must be a boxed int view ID.
        return (int)arg0[0]== photonView.viewID;
    }
}
