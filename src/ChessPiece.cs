/*
 * Base behaviour for a chess puzzle piece that players select by interacting with it. Start
 * subscribes to turn, puzzle-solved and generator events, and OnDestroy unsubscribes from them.
 * These events decide whether the piece can be selected: turn changes grant interaction only to
 * the side whose turn it is, a solved chess puzzle clears it, and the generator must be on.
 * Subclasses implement OnSelected and HighlightPossibleMoves, using CheckMoveOrAttack to mark
 * tiles. Kill makes Update sink the piece downward, and ToggleMovingSound loops its audio.
 */
using UnityEngine;

public abstract class ChessPiece : MonoBehaviour, IInteractable
{
	public enum Side
	{
		WHITE,
		BLACK
	}

	public bool isInteractable;
	public bool isSelected;
	public Side side;
	public string useIndicator;
	protected ChessBoardTileView currentTile;
	protected bool killed;
	private float yPositionOnDeath;
	/// <summary>
	/// Starts false, so no piece is usable until the generator-on event arrives.
	/// </summary>
	private bool generatorIsOn;
	private AudioSource audioSource;

	protected abstract void OnSelected();
	public abstract void HighlightPossibleMoves (ChessBoardRowView[] rows);

	void Start()
	{
		EventManager.StartListening ("CHESS_PUZZLE_SET_CHESS_TURN_SIDE", OnTurnChanged);
		EventManager.StartListening ("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", OnPlayerSolvedPuzzle);
		EventManager.StartListening ("CHESS_PUZZLE_GENERATOR_TURNED_OFF", OnGeneratorTurnedOff);
		EventManager.StartListening ("CHESS_PUZZLE_GENERATOR_TURNED_ON", OnGeneratorTurnedOn);
		// Extents are half-sizes, so the target is two full heights below the start; with y 1 and
		// extents.y 0.5 the target is -1.
		yPositionOnDeath = transform.position.y - GetComponent<Renderer> ().bounds.extents.y * 4;
		audioSource = GetComponent<AudioSource> ();
	}

	private void OnDestroy()
	{
		EventManager.StopListening ("CHESS_PUZZLE_SET_CHESS_TURN_SIDE", OnTurnChanged);
		EventManager.StopListening ("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", OnPlayerSolvedPuzzle);
		EventManager.StopListening ("CHESS_PUZZLE_GENERATOR_TURNED_OFF", OnGeneratorTurnedOff);
		EventManager.StopListening ("CHESS_PUZZLE_GENERATOR_TURNED_ON", OnGeneratorTurnedOn);
	}

	void Update()
	{
		if (killed) {
			// Moves down at 3 units per second and stops at the target.
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (transform.position.x, yPositionOnDeath,transform.position.z), 3f * Time.deltaTime);
		}
	}
	#region EVENT CALLBACK
	protected void OnTurnChanged(object[] arg0)
	{
		// The event's first argument is the side now to move, and selection is cleared on every
		// turn change.
		isInteractable = ((Side)arg0 [0]) == side;
		isSelected = false;
	}

	public void OnInteraction(int playerPhotonId)
	{
		if (isInteractable) 
		{
			isSelected = !isSelected;
			OnSelected ();
		}
	}

	public void Kill()
	{
		killed = true;
	}
	public string GetUseIndicator()
	{
		return useIndicator;
	}

	void OnPlayerSolvedPuzzle(object[] puzzleType)
	{
		if ((PuzzleTypes)puzzleType [0] != PuzzleTypes.CHESS) {
			return;
		}
		isInteractable = false;
		isSelected = false;
	}

	public void SetCurrentTile(ChessBoardTileView ct)
	{
		currentTile = ct;
	}

	public ChessBoardTileView GetCurrentTile()
	{
		return currentTile;
	}

	public virtual void ResetPiece()
	{
		isSelected = false;
		killed = false;
	}
	#endregion

	#region COMMON MOVE CHESS PIECE
	/// <summary>
	/// Returns whether a line search should go on past this tile; row and column are 1-based, so
	/// row 0 indexes -1 and ends the search.
	/// </summary>
	protected bool CheckMoveOrAttack(ChessBoardRowView[] rows, int row, int column)
	{
		bool continueSearching = true;
		try
		{
			ChessBoardTileView tileView = rows[row-1].tiles[column-1];
			if(!tileView.TileHasPiece())
			{
				tileView.Highlight();
				tileView.RevertColliderToNormalSize();
			}//MOVE{ } 
			else{

				if(tileView.currentPiece.side != side)
				{
					tileView.SetAttackColor();
					tileView.MakeAttackTileColliderBigger();
				}//ATTACK OTHER
				// Any occupied tile, friend or foe, blocks further tiles in this direction.
				continueSearching = false;//COULD MOVE OR ATTACK, BUT NO FURTHER


			}//ATTACK{ }
		}
		catch(System.IndexOutOfRangeException myException)
		{
			myException.ToString();
			continueSearching = false;//END OF BOARD
		}

		return continueSearching;
	}
	#endregion
	private void OnGeneratorTurnedOff(object[] arg0)
	{
		generatorIsOn = false;
	}

	private void OnGeneratorTurnedOn(object[] arg0)
	{
		generatorIsOn = true;
	}

	public float GetInteractDistance()
	{
		return 6f;
	}

	public void OnPointedAt()
	{
	}

	public void OnPointedAtLeave()
	{
	}

	/// <summary>
	/// Both the generator and the turn state must allow interaction.
	/// </summary>
	public bool IsInteractable()
	{
		if (generatorIsOn) {
			return isInteractable;
		}
		return false;
	}

	public bool MovingSoundIsOn()
	{
		return audioSource.isPlaying;
	}

	public void ToggleMovingSound(bool on)
	{
		if (on) {
			// The volume is read from the options each time the sound starts.
			OptionsModel optionsModel = (ModelManager.instance.GetModel ("OptionsModel") as OptionsModel);
			audioSource.volume = optionsModel.GetSoundFXVolume ();
			audioSource.loop = true;
			audioSource.Play ();
		} else {
			audioSource.Stop ();
		}
	}
}
