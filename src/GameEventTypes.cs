/// <summary>
/// Holds the string keys for game-flow events passed to EventManager; a handler only fires when
/// sender and listener use the same constant.
/// </summary>
public class GameEventTypes  {

    public const string ALL_PLAYERS_READY = "gameAllPlayerReady";
    public const string GAME_STARTED = "gameGameStarted";
    public const string PLAYERS_SPAWNED = "gamePlayersSpawned";
    public const string GAME_OVER = "gameGameOver";
    public const string EXIT_GAME  = "gameExitGame";
    public const string STARTING_FROM_CHECKPOINT = "gameStartingFromCheckpoint";
    public const string CALCULATE_PUZZLE_SOLUTION = "calculatePuzzleSolution";
    public const string PLAY_VIDEO = "gamePlayVideo";
}
