/*
 * King piece: selection raises the piece-selected event, and move highlighting checks each of the
 * eight tiles around the current one. Each check happens regardless of what CheckMoveOrAttack
 * returns, because a king never slides further.
 */
using UnityEngine;

public class KingView : ChessPiece {

	protected override void OnSelected() {
		if (isSelected) {
			EventManager.TriggerEvent ("CHESS_PUZZLE_CHESS_PIECE_SELECTED", new object[]{ this });
		}
	}

	public override void HighlightPossibleMoves(ChessBoardRowView[] rows) {
		CheckMoveOrAttack (rows, currentTile.row - 1, currentTile.column - 1);
		CheckMoveOrAttack (rows, currentTile.row - 1, currentTile.column);
		CheckMoveOrAttack (rows, currentTile.row - 1, currentTile.column + 1);
		CheckMoveOrAttack (rows, currentTile.row + 1, currentTile.column - 1);
		CheckMoveOrAttack (rows, currentTile.row + 1, currentTile.column);
		CheckMoveOrAttack (rows, currentTile.row + 1, currentTile.column + 1);
		CheckMoveOrAttack (rows, currentTile.row, currentTile.column - 1);
		CheckMoveOrAttack (rows, currentTile.row, currentTile.column + 1);
	}
}
