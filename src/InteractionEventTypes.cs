/// <summary>
/// Event name strings for pickups, snap slots, doors, trap doors and looking at interactables, used
/// as EventManager keys. Each value is written out in full with the INTERACTION_ prefix instead of
/// being built from PREFIX, so changing PREFIX changes none of them. Slots raise
/// SNAP_ITEM_TO_POSITION, SNAP_ITEM_CONFIRMED and SNAP_ITEM_CANCELLED, and they listen for
/// SNAP_ITEM_PLACE_CONFIRMED.
/// </summary>
public class InteractionEventTypes {

    const string PREFIX = "INTERACTION_";

    public const string SNAP_ITEM_PLACE_CONFIRMED = "INTERACTION_SNAP_ITEM_PLACE_CONFIRMED";
    public const string ITEM_PICKEDUP = "INTERACTION_ITEM_PICKEDUP";
    public const string SNAP_ITEM_TO_POSITION = "INTERACTION_SNAP_ITEM_TO_POSITION";
    public const string SNAP_ITEM_CONFIRMED = "INTERACTION_SNAP_ITEM_CONFIRMED";
    public const string SNAP_ITEM_CANCELLED = "INTERACTION_SNAP_ITEM_CANCELLED";
    public const string ITEM_PLACED = "INTERACTION_ITEM_PLACED";
    public const string ITEM_DROPPED = "INTERACTION_ITEM_DROPPED";
    public const string UPDATE_USE_INDICATOR = "INTERACTION_UPDATE_USE_INDICATOR";
    public const string DOOR_OPEN = "INTERACTION_DOOR_OPEN";
    public const string DOOR_CLOSE = "INTERACTION_DOOR_CLOSE";
    public const string DOOR_LOCK = "INTERACTION_DOOR_LOCK";
    public const string DOOR_UNLOCK = "INTERACTION_DOOR_UNLOCK";
    public const string TRAP_DOOR_UNLOCK = "INTERACTION_TRAP_DOOR_UNLOCK";
    public const string TRAP_DOOR_LOCK = "INTERACTION_TRAP_DOOR_LOCK";
    public const string LOOKING_AT_INTERACTABLE = "INTERACTION_LOOKING_AT_INTERACTABLE";
}
