/*
 * Pawn piece: it can move two tiles forward until hasMoved is set and one tile after that. Black
 * pawns move to higher row numbers and others to lower ones, and a pawn captures one tile
 * diagonally forward. Unlike the other pieces, it also raises the selected event with a null
 * payload when deselected, and a reset clears hasMoved.
 */
using UnityEngine;

public class PawnView : ChessPiece {

	public bool hasMoved;

	protected override void OnSelected() {
		if (isSelected) {
			EventManager.TriggerEvent ("CHESS_PUZZLE_CHESS_PIECE_SELECTED", new object[]{ this });
		} else {
			EventManager.TriggerEvent ("CHESS_PUZZLE_CHESS_PIECE_SELECTED", null);
		}
	}

	public int GetAmountOfSteps() {
		return hasMoved ? 1 : 2;
	}

	public override void ResetPiece() {
		base.ResetPiece ();
		hasMoved = false;
	}

	public override void HighlightPossibleMoves(ChessBoardRowView[] rows) {
		for (int i = 1; i < GetAmountOfSteps() + 1; i++) {
			int row = side == Side.BLACK ? currentTile.row + i : currentTile.row - i;
			try {
				// Rows and columns are 1-based, hence the minus one. The walk ends at a blocking
				// piece or at an off-board index, whose exception is caught.
				if (!rows [row - 1].tiles [currentTile.column - 1].TileHasPiece ()) {
					rows [row - 1].tiles [currentTile.column - 1].Highlight ();
				} else {
					break;
				}
			} catch (System.IndexOutOfRangeException e) {
				e.ToString ();
				break;
			}
		}

		HighlightPossibleAttacks (rows);
	}

	void HighlightPossibleAttacks(ChessBoardRowView[] rows) {
		int row = side == Side.BLACK ? currentTile.row + 1 : currentTile.row - 1;

		// Check for attack
		try {
			// In 0-based indexing, column - 2 is the tile to the left and column is the tile to
			// the right; for example, column 3 checks indexes 1 and 3.
			ChessBoardTileView tileToCheck = rows [row - 1].tiles [currentTile.column - 2];
			if (tileToCheck.TileHasPiece () && tileToCheck.currentPiece.side != side) {
				tileToCheck.SetAttackColor ();
			}
		} catch (System.IndexOutOfRangeException e) {
			e.ToString ();
		}
    
		try {
			ChessBoardTileView tileToCheck = rows [row - 1].tiles [currentTile.column];
			if (tileToCheck.TileHasPiece ()) {
				if (tileToCheck.currentPiece.side != side) {
					tileToCheck.SetAttackColor ();
				}
			}
		} catch (System.IndexOutOfRangeException e) {
			e.ToString ();
		}
	}
}
