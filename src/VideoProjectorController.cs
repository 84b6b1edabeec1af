/*
 * Gates film playback on three flags: a film roll placed, the generator on, and no video already
 * playing. Pressing play raises PLAY_FILM_PROJECTOR only when all three hold, and
 * STOP_FILM_PROJECTOR clears the playing flag. Generator on and off events are re-sent as RPCs to
 * all clients, which then set generatorIsOn. Turning off while a video plays raises
 * STOP_FILM_PROJECTOR first.
 */
using UnityEngine;

public class VideoProjectorController : MonoBehaviour
{
    private bool filmRollPlaced = false;
    private bool generatorIsOn = false;
    private bool videoIsPlaying = false;

    // Use this for initialization
    private void Start()
    {
        EventManager.StartListening(ChessPuzzleEventTypes.FILM_ROLL_PLACED, FilmRollPlaced);
        EventManager.StartListening(ChessPuzzleEventTypes.GENERATOR_TURNED_ON, GeneratorOn);
        EventManager.StartListening(ChessPuzzleEventTypes.GENERATOR_TURNED_OFF, GeneratorOff);
        EventManager.StartListening(ChessPuzzleEventTypes.PLAY_FILM_PRESSED, PlayButtonPressed);
        EventManager.StartListening(ChessPuzzleEventTypes.STOP_FILM_PROJECTOR, VideoStoppedPlaying);
    }

    private void OnDestroy()
    {
        EventManager.StopListening(ChessPuzzleEventTypes.FILM_ROLL_PLACED, FilmRollPlaced);
        EventManager.StopListening(ChessPuzzleEventTypes.GENERATOR_TURNED_ON, GeneratorOn);
        EventManager.StopListening(ChessPuzzleEventTypes.GENERATOR_TURNED_OFF, GeneratorOff);
        EventManager.StopListening(ChessPuzzleEventTypes.PLAY_FILM_PRESSED, PlayButtonPressed);
        EventManager.StopListening(ChessPuzzleEventTypes.STOP_FILM_PROJECTOR, VideoStoppedPlaying);
    }

    private void PlayButtonPressed(object[] arg0)
    {
        if (generatorIsOn && !videoIsPlaying && filmRollPlaced)
        {
            EventManager.TriggerEvent(ChessPuzzleEventTypes.PLAY_FILM_PROJECTOR);
            // Repeated presses are ignored until STOP_FILM_PROJECTOR resets this flag.
            videoIsPlaying = true;
        }
    }

    private void FilmRollPlaced(object[] arg0)
    {
        filmRollPlaced = true;
    }

    private void VideoStoppedPlaying(object[] arg0)
    {
        videoIsPlaying = false;
    }

    private void GeneratorOff(object[] arg0)
    {
        // The flag is changed only through the RPC, so every client updates it through the same
        // path.
        GetComponent<PhotonView>().RPC("NetworkGeneratorOff", PhotonTargets.All);
    }

    private void GeneratorOn(object[] arg0)
    {
        GetComponent<PhotonView>().RPC("NetworkGeneratorOn", PhotonTargets.All);
    }

    [PunRPC]
    void NetworkGeneratorOn()
    {
        generatorIsOn = true;
    }

    [PunRPC]
    void NetworkGeneratorOff()
    {
        if (videoIsPlaying)
        {
            // This class also hears this event, so VideoStoppedPlaying clears videoIsPlaying
            // before the generator flag drops.
            EventManager.TriggerEvent(ChessPuzzleEventTypes.STOP_FILM_PROJECTOR);
        }
        generatorIsOn = false;
    }
}
