/*
 * Base for puzzles that start when the player steps on a start slab and that end the game if a
 * shared timer runs out first. Start subscribes the two shared events and then calls the
 * subclass's RegisterListeners, and OnDestroy mirrors this with RemoveListeners. Subclasses
 * implement starting, solving, failing and checking, and are left to set puzzleFinished and
 * causeOfDeath, which nothing here assigns.
 */
using UnityEngine;

public abstract class BasePuzzleController : MonoBehaviour
{
    public PuzzleTypes puzzleType;
    public float puzzleTimeInSeconds;
    protected bool puzzleStarted;
    protected bool puzzleFinished;
    protected string causeOfDeath;

    void Start ()
    {
       EventManager.StartListening("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", OnPuzzleStartTrigger);
       EventManager.StartListening("gotGameOverTimerExpired", timerExpired);
       RegisterListeners();
    }

    private void OnDestroy()
    {
        EventManager.StopListening("PUZZLE_EVENT_PLAYER_STEPPED_ON_START_PUZZLE_SLAB", OnPuzzleStartTrigger);
        EventManager.StopListening("gotGameOverTimerExpired", timerExpired);
        RemoveListeners();
    }

    protected abstract void RegisterListeners();

    protected abstract void RemoveListeners();

    protected void OnPuzzleStartTrigger(object[] arg0)
    {
        // arg0[0] is the slab's puzzle type and arg0[1] the player GameObject. Slabs for other
        // puzzle types are ignored, and the two flags let a puzzle start at most once.
        PuzzleTypes creatorType = (PuzzleTypes)arg0[0];
        if (creatorType != puzzleType)
            return;

        if (!puzzleStarted && !puzzleFinished)
        {
            puzzleStarted = true;
            StartPuzzle((GameObject)arg0[1]);
        }
    }

    protected abstract void StartPuzzle(GameObject playerThatTriggeredIt);

    protected abstract void OnPuzzleFail();

    protected abstract void OnPuzzleSolved();

    protected abstract void CheckSolution();

    private void timerExpired(object[] args)
    {
        // A timer expiry before the puzzle starts or after it finishes does nothing.
        if (puzzleStarted && !puzzleFinished)
        {
            // end game
            Debug.Log("[BasePuzzleController]: CauseOfDeath: " + causeOfDeath);
            EventManager.TriggerEvent("gameGameOver", false, causeOfDeath);
        }
    }
}
