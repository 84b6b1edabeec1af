/*
 * Drives the chess puzzle's move count and outcome on top of BasePuzzleController. Starting or
 * resetting sets chessMovesLeft and raises SET_CHESS_TURN_SIDE for WHITE, and since this class
 * listens to that event, every turn change decrements the count. Once the count falls below
 * checkSolutionMovesLeft, each turn asks the board to check the solution. A wrong result resets
 * the board and clears perfectPlay. A correct result is sent as an RPC to all clients, which mark
 * the puzzle finished, unlock doors and raise achievements.
 */
using UnityEngine;

public class ChessPuzzleController : BasePuzzleController
{
    public int totalChessMoves;
    public int checkSolutionMovesLeft;
    public DoorView[] doorsOpenOnComplete;

    private int chessMovesLeft;

    private PlayerInfoModel pModel;

    /// <summary>
    /// Starts true and becomes false on the first failure. Nothing shown sets it back, so it
    /// survives board resets.
    /// </summary>
    private bool perfectPlay = true;

    protected override void CheckSolution()
    {
        // The int payload is read as arg0[0] by ChessBoardController.OnCheckSolution.
        EventManager.TriggerEvent(ChessPuzzleEventTypes.CHESS_CHECK_SOLUTION, chessMovesLeft);
    }

    protected override void OnPuzzleFail()
    {
        EventManager.TriggerEvent(ChessPuzzleEventTypes.CHESS_RESET_BOARD);
        perfectPlay = false;
    }

    protected override void OnPuzzleSolved()
    {
        EventManager.TriggerEvent(PuzzleEventTypes.PLAYER_SOLVED_PUZZLE, PuzzleTypes.CHESS);

        for (var i = 0; i < doorsOpenOnComplete.Length; i++)
        {
            // Null entries are skipped, and each door is identified to the unlock event by its
            // Photon view ID.
            if (doorsOpenOnComplete[i] != null)
            {
                EventManager.TriggerEvent(InteractionEventTypes.DOOR_UNLOCK, doorsOpenOnComplete[i].photonView.viewID,
                    true);
            }
        }
        // Every client runs this through OnSolutionCorrectRPC and checks its own player's role.
        ChessPuzzleAchievementsUnlocked();
    }

    protected override void RegisterListeners()
    {
        EventManager.StartListening(ChessPuzzleEventTypes.SET_CHESS_TURN_SIDE, OnTurnUpdate);
        EventManager.StartListening(ChessPuzzleEventTypes.CHESS_SOLUTION_CORRECT, OnSolutionCorrect);
        EventManager.StartListening(ChessPuzzleEventTypes.CHESS_SOLUTION_WRONG, OnSolutionWrong);
        EventManager.StartListening(ChessPuzzleEventTypes.CHESS_RESET_BOARD, OnResetChessPuzzle);


        // pModel is needed by ChessPuzzleAchievementsUnlocked, so listeners must be registered
        // before a solve happens.
        pModel = ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel;
    }

    protected override void RemoveListeners()
    {
        EventManager.StopListening(ChessPuzzleEventTypes.SET_CHESS_TURN_SIDE, OnTurnUpdate);
        EventManager.StopListening(ChessPuzzleEventTypes.CHESS_SOLUTION_CORRECT, OnSolutionCorrect);
        EventManager.StopListening(ChessPuzzleEventTypes.CHESS_SOLUTION_WRONG, OnSolutionWrong);
        EventManager.StopListening(ChessPuzzleEventTypes.CHESS_RESET_BOARD, OnResetChessPuzzle);
    }

    private void OnResetChessPuzzle(object[] arg0)
    {
        // The +1 absorbs the decrement caused by the WHITE event raised next. For example,
        // totalChessMoves 3 gives 4 here, 3 after that event, then 2, 1 and 0 after each move.
        chessMovesLeft = totalChessMoves + 1;
        EventManager.TriggerEvent(ChessPuzzleEventTypes.SET_CHESS_TURN_SIDE, ChessPiece.Side.WHITE);
    }

    protected override void StartPuzzle(GameObject playerThatTriggeredIt)
    {
        chessMovesLeft = totalChessMoves + 1;
        EventManager.TriggerEvent(ChessPuzzleEventTypes.SET_CHESS_TURN_SIDE, ChessPiece.Side.WHITE);

        // The puzzle time is passed to both the game-over timer and the frost effect, and the
        // frost effect is tied to the triggering player's Photon owner.
        EventManager.TriggerEvent("gotStartGameOverTimer", puzzleTimeInSeconds, puzzleType);

        EventManager.TriggerEvent("playerStartCameraFrostEffect",
            playerThatTriggeredIt.GetPhotonView().ownerId, puzzleTimeInSeconds);

        GameOverModel gameOverModel = ModelManager.instance.GetModel("GameOverState") as GameOverModel;
        gameOverModel.SetCauseOfDeath("Froze to Death");
    }

    private void OnSolutionWrong(object[] arg0)
    {
        EventManager.TriggerEvent(PuzzleEventTypes.PLAYER_FAILS, PuzzleTypes.CHESS);
        OnPuzzleFail();
    }

    private void OnSolutionCorrect(object[] arg0)
    {
        // PhotonTargets.All includes the sender, so every client, this one too, runs the solved
        // logic through the same RPC.
        GetComponent<PhotonView>().RPC("OnSolutionCorrectRPC", PhotonTargets.All);
    }


    [PunRPC]
    private void ChessPuzzleAchievementsUnlocked()
    {
        // ROLE_ONE unlocks the ROAM achievement and every other role unlocks STUDY.
        if (pModel.GetUserRole() == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE)
        {
            EventManager.TriggerEvent(AchievementTypes.ACHIEVEMENT_UNLOCKED, AchievementTypes.CHESS_PUZZLE_ROAM);
        }
        else
        {
            EventManager.TriggerEvent(AchievementTypes.ACHIEVEMENT_UNLOCKED, AchievementTypes.CHESS_PUZZLE_STUDY);
        }

        if (perfectPlay)
        {
            EventManager.TriggerEvent(AchievementTypes.ACHIEVEMENT_UNLOCKED, AchievementTypes.PERFECT_PLAY_CHESS_PUZZLE);
        }
        EventManager.TriggerEvent(PuzzleEventTypes.PUZZLE_PERFECT_PLAY_STATUS, perfectPlay, false);
    }

    [PunRPC]
    private void OnSolutionCorrectRPC()
    {
        puzzleFinished = true;
        puzzleStarted = false;

        OnPuzzleSolved();
    }

    private void OnTurnUpdate(object[] arg0)
    {
        chessMovesLeft--;
        // The check uses strict less-than. For example, with 3 total moves and
        // checkSolutionMovesLeft 3, the count goes 4, then 3 (no check), then 2 (check), and every
        // later turn checks again.
        if (chessMovesLeft < checkSolutionMovesLeft)
        {
            CheckSolution();
        }
    }
}
