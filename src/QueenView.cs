using UnityEngine;

public class QueenView : ChessPiece {

    /// <summary>
    /// Fires off an event for the controller to listen to.
    /// </summary>
    protected override void OnSelected() {
		if (isSelected) {
			EventManager.TriggerEvent("CHESS_PUZZLE_CHESS_PIECE_SELECTED", this);
		}
    }
 
    /// <summary>
    /// The queen is the union of the bishop's diagonals and the rook's straight lines, so both
    /// scans run on the same rows.
    /// </summary>
    public override void HighlightPossibleMoves(ChessBoardRowView[] rows) {
        CheckDiagonalLines(rows);
        CheckSraightLines(rows);
    }

    /// <summary>
    /// Checking the diagonals, four quadrants, since the bishop can cover any space in the four quadrants.
    /// </summary>
    /// <param name="rows">Rows.</param>
    private void CheckDiagonalLines(ChessBoardRowView[] rows) {
        //don't worry about the pivot here, the array consists of all the switches and the have a specific layout, look at the prefab if needed
        //Top right quadrant
        for (int i = 0; i < 4; i++) {
            // Eight steps is more than any ray on an eight-wide board needs; the stop result, not
            // this bound, is what ends a ray.
            for (int j = 0; j < 8; j++) {
                int row = 0;
                int col = 0;
                // Each i is one diagonal: 0 is column up and row down, 1 both up, 2 column down
                // and row up, 3 both down. From (3,3) at j = 0, case 0 checks (row 2, col 4).
                switch (i) {
                    case 0:
                        col = currentTile.column + j + 1;
                        row = currentTile.row - j - 1;
                        break;
                    case 1:
                        col = currentTile.column + j + 1;
                        row = currentTile.row + j + 1;
                        break;
                    case 2:
                        col = currentTile.column - 1 - j;
                        row = currentTile.row + j + 1;
                        break;
                    case 3:
                        col = currentTile.column - j - 1;
                        row = currentTile.row - 1 - j;
                        break;
                }

                bool continueSearching = CheckMoveOrAttack(rows, row, col);

                if (!continueSearching) {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Checks the Straight Lines above below and to the left and right of the queen
    /// </summary>
    /// <param name="rows">Rows of the pawnn</param>
    private void CheckSraightLines(ChessBoardRowView[] rows) {
        //don't worry about the pivot here, the array consists of all the switches and the have a specific layout, look at the prefab if needed
        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < 8; j++) {
                int row = 0;
                int col = 0;
                // Cases 0 and 2 move along rows in the current column, and cases 1 and 3 move
                // along columns in the current row.
                switch(i) {
                    case 0:
                    col = currentTile.column;
                    row = currentTile.row - j - 1;
                    break;
                    case 1:
                    col = currentTile.column + j + 1;
                    row = currentTile.row;
                    break;
                    case 2:
                    col = currentTile.column;
                    row = currentTile.row + j + 1;
                    break;
                    case 3:
                    col = currentTile.column - j - 1;
                    row = currentTile.row;
                    break;
                }

                bool continueSearching = CheckMoveOrAttack(rows, row, col);

                if (!continueSearching) {
                    break;
                }
            }
        }
    }
}
