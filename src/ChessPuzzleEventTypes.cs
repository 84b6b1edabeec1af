/*
 * Defines string keys for EventManager events used by the chess board, generator, barometer, film
 * projector and snow effects. Each key is PREFIX joined to its own name, so keys differ as long as
 * names differ. A listener and a trigger match only when they use the same constant.
 */
using UnityEngine;

public class ChessPuzzleEventTypes
{
    /// <summary>
    /// PREFIX has default private access, so other classes only see the full keys.
    /// </summary>
    const string PREFIX = "CHESS_PUZZLE_";
    
    public const string GENERATOR_BAROMETER_INTERACTED = PREFIX + "GENERATOR_BAROMETER_INTERACTED";
    public const string GENERATOR_BAROMETER_SKILLSHOT_SUCCESS = PREFIX + "GENERATOR_BAROMETER_SKILLSHOT_SUCCESS";
    public const string GENERATOR_BAROMETER_SKILLSHOT_FAILED = PREFIX + "GENERATOR_BAROMETER_SKILLSHOT_FAILED";
    public const string GENERATOR_BAROMETER_COMPLETED = PREFIX + "GENERATOR_BAROMETER_COMPLETED";
    public const string GENERATOR_BAROMETER_TOGGLE = PREFIX + "GENERATOR_BAROMETER_TOGGLE";
    public const string GENERATOR_TURNED_OFF = PREFIX + "GENERATOR_TURNED_OFF";
    public const string GENERATOR_CRANK_USED = PREFIX + "GENERATOR_CRANK_USED";
    public const string GENERATOR_TURNED_ON = PREFIX + "GENERATOR_TURNED_ON";
    public const string GENERATOR_CRANK_TOGGLE = PREFIX + "GENERATOR_CRANK_TOGGLE";

    public const string CHESS_PIECE_SELECTED = PREFIX + "CHESS_PIECE_SELECTED";
    public const string CHESS_TILE_SELECTED = PREFIX + "CHESS_TILE_SELECTED";

    /// <summary>
    /// Carries a ChessPiece.Side. Both ChessBoardController and ChessPuzzleController listen to it,
    /// and the latter counts moves on each one.
    /// </summary>
    public const string SET_CHESS_TURN_SIDE = PREFIX + "SET_CHESS_TURN_SIDE";
    public const string CANCEL_CHESS_TILE_HIGHLIGHTS = PREFIX + "CANCEL_CHESS_TILE_HIGHLIGHTS";
    public const string CHESS_SOLUTION_WRONG = PREFIX + "CHESS_SOLUTION_WRONG";
    public const string CHESS_RESET_BOARD = PREFIX + "CHESS_RESET_BOARD";


    public const string FILM_ROLL_PLACED = PREFIX + "FILM_ROLL_PLACED";
    
    public const string PLAY_FILM_PRESSED = PREFIX + "PLAY_FILM_PRESSED";
    public const string STOP_FILM_PROJECTOR = PREFIX + "STOP_FILM_PROJECTOR";
    public const string PLAY_FILM_PROJECTOR = PREFIX + "PLAY_FILM_PROJECTOR";

    public const string PROJECTOR_CRANK_USED = PREFIX + "PROJECTOR_CRANK_USED";

    public const string REWIND_FILM = PREFIX + "REWIND_FILM";
    public const string STOP_REWIND = PREFIX + "STOP_REWIND";
    
    /// <summary>
    /// Carries the number of moves left as an int, which each tile is checked against.
    /// </summary>
    public const string CHESS_CHECK_SOLUTION = PREFIX + "CHESS_CHECK_SOLUTION";
    public const string CHESS_SOLUTION_CORRECT = PREFIX + "CHESS_SOLUTION_CORRECT";
    
    /// <summary>
    /// Raised by GeneratorController with a float and a player ID, and it also starts the storm
    /// audio in ChessPuzzleWindAudioController.
    /// </summary>
    public const string SET_SNOW_PARTICLE_INTENSITY = PREFIX + "SET_SNOW_PARTICLE_INTENSITY";
    public const string TOGGLE_SNOW_PARTICLES = PREFIX + "TOGGLE_SNOW_PARTICLES";
}
