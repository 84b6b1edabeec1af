/*
 * One square of the puzzle board. It holds the piece standing on it and glides that piece toward a
 * point above its centre each frame. It also acts as an interactable that can be selected only
 * while highlighted: Highlight and SetAttackColor enable the collider and tint the tile, and the
 * cancel-highlights event restores the original colour, collider state and size. The reset-board
 * event puts back the piece that stood here at Start, and SolutionCorrect checks the current piece
 * against a per-turn list of expected pieces.
 */
using UnityEngine;

public class ChessBoardTileView : MonoBehaviour, IInteractable {

	public ChessPiece currentPiece;
	public string useIndicator;
	public bool isInteractable;
	public Color highlightedColor;
	public Color attackColor;
	public Vector3 attackColliderSize = new Vector3(1, 20, 1);
	public int row;
	public int column;
    public ChessPiece[] solutionPiece;
    Color originalColor;
	Material material;
	ChessPiece resetChessPiece;
	Vector3 currentPieceTargetLocation;
	Vector3 originalColliderSize;
	BoxCollider boxCollider;

	void Start() {
		if (currentPiece != null) {
			SetTileOnPiece (currentPiece);
			resetChessPiece = currentPiece;
			// The starting piece is placed immediately so that it does not glide into place over
			// the first frames.
			currentPiece.transform.position = currentPieceTargetLocation;
		}

		boxCollider = GetComponent<BoxCollider> ();
		// The collider stays off so that the tile cannot be targeted until it is highlighted.
		boxCollider.enabled = false;

		// Renderer.material gives this tile its own material instance, so tinting one tile leaves
		// the others unchanged.
		material = GetComponent<Renderer> ().material;
		originalColor = GetComponent<Renderer> ().material.color;

		originalColliderSize = boxCollider.size;

		EventManager.StartListening ("CHESS_PUZZLE_CANCEL_CHESS_TILE_HIGHLIGHTS", OnHighlightCancel);
		EventManager.StartListening ("CHESS_PUZZLE_CHESS_RESET_BOARD", OnResetTile);
	}

	void OnDestroy() {
		EventManager.StopListening ("CHESS_PUZZLE_CANCEL_CHESS_TILE_HIGHLIGHTS", OnHighlightCancel);
		EventManager.StopListening ("CHESS_PUZZLE_CHESS_RESET_BOARD", OnResetTile);
	}

	void Update() {
		if (currentPiece != null) {
			// The piece moves at 3 units per second, and its moving sound plays while it is more
			// than 0.1 units from the target.
			currentPiece.transform.position = Vector3.MoveTowards (currentPiece.transform.position, currentPieceTargetLocation, 3 * Time.deltaTime);
            if (Vector3.Distance(currentPiece.transform.position, currentPieceTargetLocation) > 0.1f)
            {
                if (!currentPiece.MovingSoundIsOn())
                {
                    currentPiece.ToggleMovingSound(true);
                }
            } else if (currentPiece.MovingSoundIsOn())
            {
                currentPiece.ToggleMovingSound(false);
            }
		}
	}

	public void SetTileOnPiece(ChessPiece piece) {
		currentPiece = piece;
		currentPiece.SetCurrentTile (this);
		// The target is the tile's centre raised by half of the tile's world-space height.
		currentPieceTargetLocation = new Vector3 (transform.position.x, transform.position.y + transform.lossyScale.y / 2, transform.position.z);
	}

	public void MovePieceToTile(ChessPiece piece) {
		if (currentPiece != null) {
			// Any piece already on the tile is killed before the new one takes its place.
			currentPiece.Kill();
		}

		SetTileOnPiece(piece);
	}

	public bool TileHasPiece() {
		return currentPiece != null;
	}

	public void Highlight() {
		boxCollider.enabled = true;
		material.color = highlightedColor;
		SetSelectable (true);
	}

	public void SetAttackColor() {
		boxCollider.enabled = true;
		material.color = attackColor;
		SetSelectable (true);
	}

	public void MakeAttackTileColliderBigger() {
		// This swaps in attackColliderSize (1 x 20 x 1 by default) until
		// RevertColliderToNormalSize runs or highlights are cancelled.
		boxCollider.size = attackColliderSize;
	}

	public void RevertColliderToNormalSize() {
		boxCollider.size = originalColliderSize;
	}

	void OnHighlightCancel(object[] arg0) {
		boxCollider.enabled = false;
		material.color = originalColor;
		SetSelectable (false);
		RevertColliderToNormalSize ();
	}

	public bool SolutionCorrect(int turnsleft) {
		// turnsleft counts down, so the list is read front to back. With 3 entries, turnsleft 2
		// reads index 0 and turnsleft 0 reads index 2; a value outside 0 to Length-1 throws.
		return currentPiece == solutionPiece[solutionPiece.Length - turnsleft - 1];
	}

	void SetSelectable(bool isSelectable) {
		isInteractable = isSelectable;
	}

	public void OnInteraction(int playerPhotonId) {
		if (isInteractable) {
			EventManager.TriggerEvent ("CHESS_PUZZLE_CHESS_TILE_SELECTED", new object[]{ this });
		}
	}

	public string GetUseIndicator() {
		return useIndicator;
	}

	void OnResetTile(object[] arg0) {
		// resetChessPiece is null for a tile that started empty, so such a tile ends up cleared.
		currentPiece = resetChessPiece;
		if (resetChessPiece != null) {
			currentPiece.ResetPiece ();
			currentPiece.gameObject.SetActive (true);
			SetTileOnPiece (currentPiece);
		}

		// A reset also drops any highlight, attack colour or enlarged collider.
		OnHighlightCancel (null);
	}

	public float GetInteractDistance() {
		return 6;
	}

	public void OnPointedAt() {}
	public void OnPointedAtLeave() {}

	public bool IsInteractable() {
		return isInteractable;
	}
}
