/*
 * A networked record player that players interact with to play the clip for the current theater
 * scene. The scene-start event chooses which clip from audioClipsInOrder is loaded. The first
 * interaction on a client sends an RPC to every client. That RPC marks the puzzle as started and
 * raises the puzzle-start event for the theater puzzle, so later uses only replay the clip.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(PhotonView), typeof(AudioSource))]
public class TheaterRecordPlayerView : Photon.PunBehaviour, IInteractable
{
    public AudioClip[] audioClipsInOrder;

    public float interactionDistance = 2f;
    public string useIndicator;

    private AudioSource audioSource;
    private OptionsModel optionModel;

    private bool theaterPuzzleStarted = false;

    // Use this for initialization
    void Start()
    {
        EventManager.StartListening("THEATER_PUZZLE_START_THEATER_SCENE", OnSceneChanged);
        audioSource = GetComponent<AudioSource>();
        optionModel = (OptionsModel)ModelManager.instance.GetModel("OptionsModel");

        // With an empty array the source keeps whatever clip it already had.
        if (audioClipsInOrder.Length > 0)
        {
            audioSource.clip = audioClipsInOrder[0];
        }
    }

    void OnDestroy()
    {
        EventManager.StopListening("THEATER_PUZZLE_START_THEATER_SCENE", OnSceneChanged);
    }

    private void OnSceneChanged(object[] arg0)
    {

        int index = (int)arg0[0];

        // An index past the last clip leaves the current clip loaded.
        if (index > audioClipsInOrder.Length - 1)
        {
            return;
        }

        audioSource.clip = audioClipsInOrder[index];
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
        // Volume is read from the options on every play, so a changed sound-effect setting applies
        // the next time the record is played.
        audioSource.volume = optionModel.GetSoundFXVolume();
        audioSource.Play();

        //If this is the first time player interacted start puzzle and tell everyone about it.
        if (!theaterPuzzleStarted)
        {
            // Set locally before the RPC so repeated uses on this client do not send it again; the
            // RPC sets the flag on the other clients too.
            theaterPuzzleStarted = true;
            photonView.RPC("StartTheaterPuzzleRPC", PhotonTargets.All);
        }
    }

    [PunRPC]
    private void StartTheaterPuzzleRPC()
    {
        theaterPuzzleStarted = true;
        // A newly created GameObject fills the player slot of the payload.
        EventManager.TriggerEvent("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", new object[] { PuzzleTypes.THEATER, new GameObject() });
    }

    public void OnPointedAt()
    {

    }

    public void OnPointedAtLeave()
    {

    }
}
