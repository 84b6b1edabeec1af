/*
 * Play button that works only between a crank-used event and the next generator-off or
 * projector-stop event; a press in that window raises the play-film event. It always reports
 * itself as interactable, so only the enabled flag decides whether a press does anything.
 */
using UnityEngine;

public class FilmProjectorPlayButtonView : MonoBehaviour, IInteractable
{
    /// <summary>
    /// This starts false, so presses do nothing until the crank event arrives.
    /// </summary>
    bool isEnabled;

    void Start()
    {
        EventManager.StartListening("CHESS_PUZZLE_PROJECTOR_CRANK_USED", OnProjectorCrankUsed);
        EventManager.StartListening("CHESS_PUZZLE_GENERATOR_TURNED_OFF", OnGeneratorTurnedOff);
        EventManager.StartListening("CHESS_PUZZLE_STOP_FILM_PROJECTOR", VideoStoppedPlaying);
    }

    void OnDestroy()
    {
        EventManager.StopListening("CHESS_PUZZLE_PROJECTOR_CRANK_USED", OnProjectorCrankUsed);
        EventManager.StopListening("CHESS_PUZZLE_GENERATOR_TURNED_OFF", OnGeneratorTurnedOff);
        EventManager.StopListening("CHESS_PUZZLE_STOP_FILM_PROJECTOR", VideoStoppedPlaying);
    }

    void VideoStoppedPlaying(object[] arg0)
    {
        isEnabled = false;
    }

    void OnProjectorCrankUsed(object[] arg0)
    {
        isEnabled = true;
    }

    void OnGeneratorTurnedOff(object[] arg0)
    {
        isEnabled = false;
    }

    public void OnInteraction(int playerPhotonId)
    {
        if (isEnabled)
        {
            // Repeated presses while enabled each raise the event again, because nothing here
            // clears the flag on press.
            EventManager.TriggerEvent("CHESS_PUZZLE_PLAY_FILM_PRESSED");
        }
    }

    public string GetUseIndicator()
    {
        return "Play film";
    }

    public float GetInteractDistance()
    {
        return 3f;
    }

    public void OnPointedAt()
    {

    }

    public void OnPointedAtLeave()
    {

    }

    public bool IsInteractable()
    {
        return true;
    }
}
