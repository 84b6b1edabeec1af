/// <summary>
/// The puzzles of the game, in the order they are played.
/// </summary>
public enum PuzzleTypes
{
    EYES,
    HIEROGLYPH,
    WATER,
    DUNGEON,
    CHESS,
    SPIKES,
    THEATER
}
