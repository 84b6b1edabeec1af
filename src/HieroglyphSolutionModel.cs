using System.Linq;
using UnityEngine;

/// <summary>
/// Contains a painting that a solution will get to determine the correct menu to use for the painting puzzle
/// and stores all the solutions
/// </summary>
public class HieroglyphSolutionModel : MonoBehaviour 
{
	public Material painting;
	/// <summary>
	/// Order matters: index i must match the slab placed in Slot i.
	/// </summary>
	public HieroglyphSlabModel[] solution = new HieroglyphSlabModel[3];
	private HieroglyphSlabModel[] placedSlabs = new HieroglyphSlabModel[3];

	/// <summary>
	/// Places a slab in a spot that a player has choosen
	/// </summary>
	/// <param name="model"></param>
	public void PlaceSlabInSlot(HieroglyphSlabModel model)
	{
		// Uses the Slot enum as the index; a slab still marked EMPTY (3) throws out of range.
		placedSlabs [(int)model.placedInSlot] = model;
	}

	/// <summary>
	/// Removes a skab from a spot where the player had chosen to put it in
	/// </summary>
	/// <param name="slab"></param>
	public void RemoveSlabFromSlot(HieroglyphSlabModel slab)
	{
		if (placedSlabs.Contains (slab)) 
		{
			// Clears only the first matching slot.
			placedSlabs [System.Array.FindIndex(placedSlabs,placed => placed == slab)] = null;
		}
	}

	/// <summary>
	/// Checks if all the slots are filled
	/// </summary>
	/// <returns></returns>
	public bool AllSlotsAreTaken()
	{
		for (int i = 0; i < placedSlabs.Length; i++) 
		{
			if (placedSlabs [i] == null) 
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Determines if the solution provided by the player is the correct one against the existing solutions
	/// </summary>
	/// <returns></returns>
	public bool SolutionIsCorrect()
	{
		for (int i = 0; i < placedSlabs.Length; i++) 
		{
			// Only called once all slots are filled, so no entry here is null.
			if (placedSlabs [i].ID != solution [i].ID) 
			{
				return false;
			}
		}
		return true;
	}
		
	/// <summary>
	/// Resets all the slots this solution has
	/// </summary>
	public void ResetSlots()
	{
		// A fresh array replaces the old one; any other holder of it keeps the old entries.
		placedSlabs = new HieroglyphSlabModel[3];
	}
}
