using UnityEngine;

public class RookView : ChessPiece {

    /// <summary>
    /// Fires off an event for the controller to listen to.
    /// </summary>
    protected override void OnSelected() {
		if (isSelected) {
			EventManager.TriggerEvent("CHESS_PUZZLE_CHESS_PIECE_SELECTED", this);
		}	
    }

    public override void HighlightPossibleMoves(ChessBoardRowView[] rows) {
        //don't worry about the pivot here, the array consists of all the switches and the have a specific layout, look at the prefab if needed
        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < 8; j++) {
                int row = 0;
                int col = 0;
                // The same four straight directions as the queen's straight-line scan: row down,
                // column up, row down the other way, column down.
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

                if (!continueSearching)
                {
                    break;
                }
            }
        }
    }
}
