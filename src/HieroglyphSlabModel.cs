using UnityEngine;

/// <summary>
/// Model to determine faster if a hieroglyph slab has been placed in a hieroglyph slot
/// </summary>
public class HieroglyphSlabModel : MonoBehaviour 
{
	/// <summary>
	/// Compared with solution IDs to judge a placement.
	/// </summary>
	public uint ID; // Contains a type to the Hieroglyph          
	/// <summary>
	/// EMPTY marks a slab not placed; its enum value 3 is past the 0 to 2 slot indexes.
	/// </summary>
	public HieroglyphSlabSlotView.Slot placedInSlot = HieroglyphSlabSlotView.Slot.EMPTY; // Contains a unique value for a hieroglyph

	/// <summary>
	/// Registers the listener to be able to reset this slab
	/// </summary>
	private void Start()
	{
		EventManager.StartListening (HieroglyphEventTypes.RESET_HIEROGLYPH_SLABS, OnReset);
	}

	/// <summary>
	/// Destroys unneeded listeners
	/// </summary>
	private void OnDestroy()
	{
		EventManager.StopListening (HieroglyphEventTypes.RESET_HIEROGLYPH_SLABS, OnReset);
	}

	public void ResetSingleSlab()
	{
		// Same reset as the broadcast event, limited to this one slab.
		OnReset (null);
	}

	/// <summary>
	/// Resets this slab to the state where it is not placed in a slot
	/// </summary>
	/// <param name="arg0"></param>
	private void OnReset(object[] arg0)
	{
		placedInSlot = HieroglyphSlabSlotView.Slot.EMPTY;
	}
}
