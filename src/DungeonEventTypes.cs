using UnityEngine;

public class DungeonEventTypes {

    private const string PREFIX = "DUNGEON_PUZZLE_";

    // toggle gates
	public const string DROP_GATE_SWITCH_PULLED = PREFIX + "DROP_GATE_SWITCH_PULLED";

    // pull this lever to toggle
	public const string CHANDELIER_SWITCH_PULLED = PREFIX + "CHANDELIER_SWITCH_PULLED";

    /// <summary>
    /// Tells the drop gates to close. 
    /// </summary>
    public const string DROP_GATE_CLOSE = PREFIX + "DROP_GATE_CLOSE";

    /// <summary>
    /// Tells the drop gates to open. 
    /// </summary>
    public const string DROP_GATE_OPEN = PREFIX + "DROP_GATE_OPEN";

    // the puzzle is complete
    public const string END_OF_DUNGEON_REACHED = PREFIX + "END_OF_DUNGEON_REACHED";

	public const string CHANDELIER_IN_RANGE_OF_MAP = PREFIX + "CHANDELIER_IN_RANGE_OF_MAP";
	public const string CHANDELIER_OUT_RANGE_OF_MAP = PREFIX + "CHANDELIER_OUT_RANGE_OF_MAP";
}
