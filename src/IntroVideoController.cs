/*
 * Plays an intro video with separately driven audio when the game asks for it, then announces the
 * game start when the clip ends or when two skip requests arrive over the network. Setup runs on
 * the players-spawned event and assigns the clip, the audio and the finish callback, so it has to
 * happen before the play event. Skip votes travel by RPC to every client, so each client counts
 * its own press as well as the other players' presses.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(PhotonView))]
public class IntroVideoController : MonoBehaviour
{
    [Header("What video should be played?")]
    public VideoClip videoClip;

    [Header("The skip button associated with the intro video")]
    public GameObject skipButton;

    [Header("To have control over volume this has to be done manualy for now")]
    public AudioSource videoAudioSource;
    public AudioClip videoAudioClip;

    [Header("VideoPlayer component")]
    public VideoPlayer videoPlayer;

    /// <summary>
    /// Counts skip RPCs received from all clients; reaching two ends the video here.
    /// </summary>
    int skipRequest = 0;
    /// <summary>
    /// Lets this client send at most one skip request.
    /// </summary>
    bool hasSkipped = false;

    OptionsModel audioOptions;

	// Use this for initialization
	void Start ()
    {
        EventManager.StartListening("gamePlayVideo", PlayVideo);
        EventManager.StartListening("gamePlayersSpawned", SetupVideoPlayer);

        audioOptions = ModelManager.instance.GetModel("OptionsModel") as OptionsModel;
        videoPlayer.gameObject.SetActive(false);
        skipButton.SetActive(false);
    }

    void OnDestroy()
    {
        EventManager.StopListening("gamePlayVideo", PlayVideo);
        EventManager.StopListening("gamePlayersSpawned", SetupVideoPlayer);

        videoPlayer.loopPointReached -= VideoFinished;
    }

    void PlayVideo(object[] arg0)
    {
        videoPlayer.gameObject.SetActive(true);
        videoPlayer.Play();
        videoAudioSource.Play();

        // The skip button shows up three seconds after playback starts and is then made the
        // EventSystem's selected object.
        Invoke("EnableSkipButton", 3f);
    }

    void EnableSkipButton()
    {
        skipButton.SetActive(true);
        FindObjectOfType<EventSystem>().SetSelectedGameObject(skipButton);
    }
    
    void SetupVideoPlayer(object[] arg0)
    {
        videoPlayer.enabled = true;
        videoPlayer.isLooping = false;
        videoPlayer.clip = videoClip;

        videoAudioSource.enabled = true;
        videoAudioSource.loop = false;
        videoAudioSource.clip = videoAudioClip;
        videoAudioSource.volume = audioOptions.GetMusicVolume();

        // Subscribed here rather than in Start; removing it in OnDestroy is harmless even if it
        // was never added.
        videoPlayer.loopPointReached += VideoFinished;
    }

    void VideoFinished(VideoPlayer vPlayer)
    {
        EventManager.TriggerEvent("gameGameStarted");
        videoPlayer.enabled = false;
        videoPlayer.gameObject.SetActive(false);

        videoAudioSource.enabled = false;

        skipButton.SetActive(false);
    }

    public void SkipVideo()
    {
        if (!hasSkipped)
        {
            hasSkipped = true;
            GetComponent<PhotonView>().RPC("RequestForSkip", PhotonTargets.All);
        }
    }

    [PunRPC]
    void RequestForSkip()
    {
        skipRequest++;
        skipButton.GetComponentInChildren<Text>().text = "SKIP " + skipRequest + "/2";

        // At two votes the video ends through the same path as a natural finish; null is passed
        // because VideoFinished does not use its argument.
        if (skipRequest >= 2)
        {
            VideoFinished(null);
        }
    }
}
