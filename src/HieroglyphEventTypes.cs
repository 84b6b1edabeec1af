public class HieroglyphEventTypes 
{
	// prefix for all the events
	private const string PREFIX = "HIEROGLYPH_PUZZLE_";

	public const string HIEROGLYPH_SLAB_PLACED_IN_SLOT = PREFIX + "HIEROGLYPH_SLAB_PLACED_IN_SLOT"; // when a slab is placed
	public const string HIEROGLYPH_SLAB_REMOVED_FROM_SLOT = PREFIX + "HIEROGLYPH_SLAB_REMOVED_FROM_SLOT"; // when a slab is removed
	public const string RESET_HIEROGLYPH_SLABS = PREFIX + "RESET_HIEROGLYPH_SLABS"; // when a slab needs to be resetted
	public const string STOP_CLUSTER_LIGHT_OUT = PREFIX + "STOP_CLUSTER_LIGHT_OUT"; // when the puzzle has been completed
	public const string START_TIMER_FOR_CLUSTER = PREFIX + "START_TIMER_FOR_CLUSTER"; // when the puzzle has started
	public const string SET_HIEROGLYPH_SOLUTION = PREFIX + "SET_HIEROGLYPH_SOLUTION"; // when the puzzle solution has been set
}
