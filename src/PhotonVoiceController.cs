/*
 * Controls voice transmission and playback volume on a networked voice object in response to
 * walkie-talkie events. Start caches the recorder, audio source and OptionsModel, sets the scene's
 * starting voice state and subscribes to events; OnDestroy unsubscribes them. Once a walkie-talkie
 * is picked up, opening or closing it sends one of four RPCs to all clients, and
 * otherPlayerTalking records whether the other player's talking has muted playback.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PhotonVoiceController : Photon.PunBehaviour
{
    PhotonVoiceRecorder voiceRecorder;
    AudioSource audioSource;

    OptionsModel audioOptions;

    bool otherPlayerTalking;

    bool walkieTalkiePickedUp;

    void Start()
    {
        // Components
        voiceRecorder = GetComponent<PhotonVoiceRecorder>();
        audioSource = GetComponent<AudioSource>();

        // Get Options
        audioOptions = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;


        CheckAndSetupVoice();

        // Register Events
        EventManager.StartListening("playerWalkieTalkiePickup", WalkieTalkiePickedUp);
        EventManager.StartListening("playerWALKIE_TALKIE_OPEN", OnWalkieTalkieOpen);
        EventManager.StartListening("playerWALKIE_TALKIE_CLOSE", OnWalkieTalkieClose);
        EventManager.StartListening("optionsPushToTalkVolumeChanged", UpdatePushToTalkVolume);
        EventManager.StartListening("photonVoiceWalkieTalkiePickup", SetWalkieTalkiePickedUp);
    }

    void OnDestroy()
    {
        // Stop Listening
        EventManager.StopListening("playerWalkieTalkiePickup", WalkieTalkiePickedUp);
        EventManager.StopListening("playerWALKIE_TALKIE_OPEN", OnWalkieTalkieOpen);
        EventManager.StopListening("playerWALKIE_TALKIE_CLOSE", OnWalkieTalkieClose);
        EventManager.StopListening("optionsPushToTalkVolumeChanged", UpdatePushToTalkVolume);
        EventManager.StopListening("photonVoiceWalkieTalkiePickup", SetWalkieTalkiePickedUp);
    }

    void OnWalkieTalkieOpen(object[] arg0)
    {
        if (!walkieTalkiePickedUp)
            return;

        // arg0[2] is the ID of the player who opened it: if that is this view's owner, every
        // client runs the First variant on this view, otherwise the Second variant.
        if (photonView.ownerId == (int)arg0[2])
        {
            photonView.RPC("FirstWalkieTalkieOpened", PhotonTargets.All);
        }
        else
        {
            photonView.RPC("SecondWalkieTalkieOpened", PhotonTargets.All);
        }
    }

    void OnWalkieTalkieClose(object[] arg0)
    {
        if (!walkieTalkiePickedUp)
            return;

        if (photonView.ownerId == (int)arg0[2])
        {
            photonView.RPC("FirstWalkieTalkieClosed", PhotonTargets.All);
        }
        else
        {
            photonView.RPC("SecondWalkieTalkieClosed", PhotonTargets.All);
        }
    }

    //-----------Events--------------
    void WalkieTalkiePickedUp(object[] arg0)
    {
        // Pickup counts only when the picker's ID matches this view's owner, while
        // SetWalkieTalkiePickedUp accepts any such event on the locally owned view.
        if(photonView.ownerId == (int)arg0[2])
        {
            walkieTalkiePickedUp = true;
        }
    }

    void UpdatePushToTalkVolume(object[] value)
    {
        audioSource.volume = (float)value[0];
    }

    void SetWalkieTalkiePickedUp(object[] arg0)
    {
        if (photonView.isMine)
        {
            walkieTalkiePickedUp = true;
        }
    }

    [PunRPC]
    public void FirstWalkieTalkieOpened()
    {
        // Volume is restored from options only if the other player is not talking, so opening does
        // not undo the mute set by SecondWalkieTalkieOpened.
        if (!otherPlayerTalking)
        {
            audioSource.volume = audioOptions.GetVoiceChatVolume();
        }
        voiceRecorder.Transmit = true;
    }

    [PunRPC]
    public void SecondWalkieTalkieOpened()
    {
        otherPlayerTalking = true;
        // Playback is muted while the other player talks; SecondWalkieTalkieClosed restores it and
        // clears the flag.
        audioSource.volume = 0;
    }

    [PunRPC]
    public void FirstWalkieTalkieClosed()
    {
        voiceRecorder.Transmit = false;
        audioSource.volume = 0;
    }

    [PunRPC]
    public void SecondWalkieTalkieClosed()
    {
        audioSource.volume = audioOptions.GetVoiceChatVolume();
        otherPlayerTalking = false;
    }

    void CheckAndSetupVoice()
    {
        // Every branch sets Transmit to true; only build index 6 also starts with playback volume
        // at 0.
        switch (SceneManagerHelper.ActiveSceneBuildIndex)
        {
            case 5: // Offices
                    // Set to Transmitting by default
                voiceRecorder.Transmit = true;
                break;
            case 6: // 51
                    // Muted by default
                voiceRecorder.Transmit = true;
                audioSource.volume = 0;
                break;
            case 7: // Pipes
                    // Set to Transmitting by default
                voiceRecorder.Transmit = true;
                break;
            default:
                voiceRecorder.Transmit = true;
                break;
        }
    }
}
