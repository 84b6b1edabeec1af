/*
 * Tracks the selected chess piece and the side to move, reacting to piece, tile, turn and
 * check-solution events from EventManager. Selecting a piece clears all highlights and has the
 * piece highlight its moves across rows. Selecting a tile then moves that piece and clears
 * highlights. It then raises SET_CHESS_TURN_SIDE with the other side, and this class hears that
 * event to update playingSide. A check-solution event asks every tile whether it matches for the
 * given moves left, then raises a correct or wrong event.
 */
using UnityEngine;

public class ChessBoardController : MonoBehaviour
{
    public ChessBoardRowView[] rows;

    private ChessPiece selectedPiece;

    private ChessPiece.Side playingSide;

    private void Start()
    {
        EventManager.StartListening(ChessPuzzleEventTypes.CHESS_PIECE_SELECTED, OnPieceSelected);
        EventManager.StartListening(ChessPuzzleEventTypes.CHESS_TILE_SELECTED, OnTileSelected);
        EventManager.StartListening(ChessPuzzleEventTypes.SET_CHESS_TURN_SIDE, OnTurnSideChanged);
        EventManager.StartListening(ChessPuzzleEventTypes.CHESS_CHECK_SOLUTION, OnCheckSolution);
    }

    private void OnDestroy()
    {
        EventManager.StopListening(ChessPuzzleEventTypes.CHESS_PIECE_SELECTED, OnPieceSelected);
        EventManager.StopListening(ChessPuzzleEventTypes.CHESS_TILE_SELECTED, OnTileSelected);
        EventManager.StopListening(ChessPuzzleEventTypes.SET_CHESS_TURN_SIDE, OnTurnSideChanged);
        EventManager.StopListening(ChessPuzzleEventTypes.CHESS_CHECK_SOLUTION, OnCheckSolution);
    }

    private void OnTileSelected(object[] arg0)
    {
        var selectedTile = (ChessBoardTileView) arg0[0];

        // A piece must be selected before a tile event arrives, because selectedPiece is
        // dereferenced here and its old tile is emptied before the move.
        selectedPiece.GetCurrentTile().currentPiece = null;

        selectedTile.MovePieceToTile(selectedPiece);

        if (selectedPiece is PawnView)
        {
            ((PawnView) selectedPiece).hasMoved = true;
        }

        selectedPiece = null;

        EventManager.TriggerEvent(ChessPuzzleEventTypes.CANCEL_CHESS_TILE_HIGHLIGHTS);

        // WHITE flips to BLACK and any other side flips to WHITE. ChessPuzzleController also hears
        // this event and counts one move on it.
        ChessPiece.Side side = playingSide == ChessPiece.Side.WHITE
            ? ChessPiece.Side.BLACK
            : ChessPiece.Side.WHITE;
        EventManager.TriggerEvent(ChessPuzzleEventTypes.SET_CHESS_TURN_SIDE, side);
    }

    private void OnTurnSideChanged(object[] arg0)
    {
        playingSide = (ChessPiece.Side) arg0[0];
    }

    private void OnPieceSelected(object[] arg0)
    {
        EventManager.TriggerEvent(ChessPuzzleEventTypes.CANCEL_CHESS_TILE_HIGHLIGHTS);

        // A null payload means deselection, and the highlights are already cleared above.
        if (arg0 == null)
        {
            selectedPiece = null;
            return;
        }

        selectedPiece = (ChessPiece) arg0[0];
        selectedPiece.HighlightPossibleMoves(rows);
    }

    private void OnCheckSolution(object[] arg0)
    {
        var numberOfMovesLeft = (int) (arg0[0]);
        var isSolutionCorrect = true;
        for (var i = 0; i < rows.Length; i++)
        {
            // The inner bound is rows.Length, so the board is read as square and each row needs at
            // least that many tiles.
            for (var j = 0; j < rows.Length; j++)
            {
                if (!rows[i].tiles[j].SolutionCorrect(numberOfMovesLeft))
                {
                    isSolutionCorrect = false;
                }
            }
        }

        // A match with moves still left raises neither event, so play simply continues.
        if (isSolutionCorrect && numberOfMovesLeft == 0)
        {
            EventManager.TriggerEvent(ChessPuzzleEventTypes.CHESS_SOLUTION_CORRECT);
        }
        else if (!isSolutionCorrect)
        {
            EventManager.TriggerEvent(ChessPuzzleEventTypes.CHESS_SOLUTION_WRONG);
        }
    }
}
