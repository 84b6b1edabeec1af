/// <summary>
/// Holds achievement ids as compile-time string constants, next to the event name they are raised
/// with; each value is spelled exactly like its constant's name.
/// </summary>
public class AchievementTypes  {
	/// <summary>
	/// The event an id is raised with to unlock it.
	/// </summary>
	public const string ACHIEVEMENT_UNLOCKED = "ACHIEVEMENT_UNLOCKED";
	/// <summary>
	/// Because these are const, their values are copied into any assembly that uses them, so
	/// changing a value means those assemblies must be rebuilt.
	/// </summary>
	public const string INVITE_A_FRIEND = "INVITE_A_FRIEND";
	/// <summary>
	/// Each of the seven puzzles, from eyes through theater, gets a ROAM id and a STUDY id, in the
	/// same order.
	/// </summary>
	public const string EYES_PUZZLE_ROAM = "EYES_PUZZLE_ROAM";
	public const string EYES_PUZZLE_STUDY = "EYES_PUZZLE_STUDY";
	public const string PAINTING_PUZZLE_ROAM = "PAINTING_PUZZLE_ROAM";
	public const string PAINTING_PUZZLE_STUDY = "PAINTING_PUZZLE_STUDY";
	public const string WATER_PUZZLE_ROAM = "WATER_PUZZLE_ROAM";
	public const string WATER_PUZZLE_STUDY = "WATER_PUZZLE_STUDY";
	public const string DUNGEON_PUZZLE_ROAM = "DUNGEON_PUZZLE_ROAM";
	public const string DUNGEON_PUZZLE_STUDY = "DUNGEON_PUZZLE_STUDY";
	public const string CHESS_PUZZLE_ROAM = "CHESS_PUZZLE_ROAM";
	public const string CHESS_PUZZLE_STUDY = "CHESS_PUZZLE_STUDY";
	public const string SPIKE_PUZZLE_ROAM = "SPIKE_PUZZLE_ROAM";
	public const string SPIKE_PUZZLE_STUDY = "SPIKE_PUZZLE_STUDY";
	public const string THEATER_PUZZLE_ROAM = "THEATER_PUZZLE_ROAM";
	public const string THEATER_PUZZLE_STUDY = "THEATER_PUZZLE_STUDY";
	public const string ENDING_STAYED_BEHIND = "ENDING_STAYED_BEHIND";
	public const string ENDING_ESCAPED_ALONE = "ENDING_ESCAPED_ALONE";
	public const string PERFECT_PLAYTHROUGH = "PERFECT_PLAYTHROUGH";
	public const string RED_LEVER_EASTER_EGG = "RED_LEVER_EASTER_EGG";
	/// <summary>
	/// Each of the same seven puzzles also gets one perfect-play id, listed in the same order as
	/// the ROAM and STUDY pairs above.
	/// </summary>
	public const string PERFECT_PLAY_EYES_PUZZLE = "PERFECT_PLAY_EYES_PUZZLE";
	public const string PERFECT_PLAY_PAINTING_PUZZLE = "PERFECT_PLAY_PAINTING_PUZZLE";
	public const string PERFECT_PLAY_WATER_PUZZLE = "PERFECT_PLAY_WATER_PUZZLE";
	public const string PERFECT_PLAY_DUNGEON_PUZZLE = "PERFECT_PLAY_DUNGEON_PUZZLE";
	public const string PERFECT_PLAY_CHESS_PUZZLE = "PERFECT_PLAY_CHESS_PUZZLE";
	public const string PERFECT_PLAY_SPIKE_PUZZLE = "PERFECT_PLAY_SPIKE_PUZZLE";
	public const string PERFECT_PLAY_THEATER_PUZZLE = "PERFECT_PLAY_THEATER_PUZZLE";		
	
}
