using UnityEngine;

/// <summary>
/// The projector's crank, usable once a film roll is placed; it stays usable after the film has
/// played.
/// </summary>
public class ProjectorHandleController : MonoBehaviour
{
    bool filmRollPlaced;

    void Start()
    {
        EventManager.StartListening(ChessPuzzleEventTypes.FILM_ROLL_PLACED, OnFilmRollPlaced);
    }

    void OnDestroy()
    {
        EventManager.StopListening(ChessPuzzleEventTypes.FILM_ROLL_PLACED, OnFilmRollPlaced);
    }

    void OnFilmRollPlaced(object[] args)
    {
        filmRollPlaced = true;
    }

    public bool HandleIsActive()
    {
        return filmRollPlaced;
    }
}
