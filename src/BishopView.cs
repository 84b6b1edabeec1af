/*
 * Bishop piece that raises the piece-selected event when selected and highlights moves along its
 * four diagonals.
 */
using UnityEngine;

public class BishopView : ChessPiece {

	protected override void OnSelected() {
		if (isSelected) {
			EventManager.TriggerEvent ("CHESS_PUZZLE_CHESS_PIECE_SELECTED", new object[]{ this });
		}
	}

	public override void HighlightPossibleMoves(ChessBoardRowView[] rows) {
		// Each of the four directions walks outward up to 8 steps and stops early as soon as
		// CheckMoveOrAttack returns false.
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < 8; j++) {
				int row = 0;
				int column = 0;
				switch (i) {
				case 0:
					// For example, from row 5, column 3, direction 0 visits row 4, column 4, then
					// row 3, column 5.
					column = currentTile.column + j + 1;
					row = currentTile.row - j - 1;
					break;
				case 1:
					column = currentTile.column + j + 1;
					row = currentTile.row + j + 1;
					break;
				case 2:
					column = currentTile.column - 1 - j;
					row = currentTile.row + j + 1;
					break;
				case 3:
					column = currentTile.column - j - 1;
					row = currentTile.row - 1 - j;
					break;
				}

				bool continueSearching = CheckMoveOrAttack(rows, row, column);
				if (!continueSearching) {
					break;
				}
			}
		}
	}
}
