/*
 * Knight piece: selection raises the piece-selected event, and move highlighting checks the eight
 * L-shaped targets, each independently. For example, from row 4, column 4 it checks row 2, column
 * 3, then row 2, column 5, then row 3, column 6, and so on.
 */
using UnityEngine;

public class KnightView : ChessPiece {

	protected override void OnSelected() {
		if (isSelected) {
			EventManager.TriggerEvent ("CHESS_PUZZLE_CHESS_PIECE_SELECTED", new object[]{ this });
		}
	}

	public override void HighlightPossibleMoves(ChessBoardRowView[] rows) {
		CheckMoveOrAttack (rows, currentTile.row - 2, currentTile.column - 1);
		CheckMoveOrAttack (rows, currentTile.row - 2, currentTile.column + 1);
		CheckMoveOrAttack (rows, currentTile.row - 1, currentTile.column + 2);
		CheckMoveOrAttack (rows, currentTile.row + 1, currentTile.column + 2);
		CheckMoveOrAttack (rows, currentTile.row + 2, currentTile.column - 1);
		CheckMoveOrAttack (rows, currentTile.row + 2, currentTile.column + 1);
		CheckMoveOrAttack (rows, currentTile.row - 1, currentTile.column - 2);
		CheckMoveOrAttack (rows, currentTile.row + 1, currentTile.column - 2);
	}
}
