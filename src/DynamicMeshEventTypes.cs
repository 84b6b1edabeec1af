public class DynamicMeshEventTypes
{
	/// <summary>
	/// The prefix keeps these names apart from other modules' event strings.
	/// </summary>
	private const string PREFIX = "DYNAMIC_MESH_FILTER_";

	/// <summary>A list of mesh areas that should be active</summary>
	public const string TOGGLE_MESH_AREAS = PREFIX + "TOGGLE_MESH_AREAS";
}
