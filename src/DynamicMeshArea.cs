/// <summary>
/// The areas of the scene whose meshes are switched on and off as a group.
/// </summary>
public enum DynamicMeshArea
{
    START,
    EYES,
    HIEROGLYPH,
    WATER,
    DUNGEON,
    CHESS,
    SPIKES,
    THEATER,
    ENDING
}
