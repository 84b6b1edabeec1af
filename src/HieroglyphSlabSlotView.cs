/*
 * Lets a hieroglyph slab be snapped into this slot. Pointing at an empty slot starts a snap,
 * looking away cancels it, and interacting confirms it. Once placed, the slab model is tagged with
 * this slot and the placed event is raised. Picking the slab up or a slab reset frees the slot
 * again.
 */
using UnityEngine;

public class HieroglyphSlabSlotView : BaseSnapLocation, IInteractable 
{
	/// <summary>
	/// Let the level designer specify which slot this specific slot is going to be
	/// </summary>
	public enum Slot
	{
		/// <summary>
		/// ONE to THREE become indices 0 to 2 in the solution model's slab array, so TWO fills
		/// index 1.
		/// </summary>
		ONE, TWO, THREE, EMPTY
	}
	public Slot slot = Slot.EMPTY;
	public string useIndicator = "Place slab";
	public float interactionDistance = 2.0f;

	protected override void RegisterListeners ()
	{
		requestedSnapType = PickupTypes.HIEROGLYPH_SLAB;
		EventManager.StartListening ("INTERACTION_ITEM_PICKEDUP", OnItemPickedUp);
		EventManager.StartListening (HieroglyphEventTypes.RESET_HIEROGLYPH_SLABS, OnReset);
	}

	protected override void RemoveListeners ()
	{
		EventManager.StopListening ("INTERACTION_ITEM_PICKEDUP", OnItemPickedUp);
		EventManager.StopListening (HieroglyphEventTypes.RESET_HIEROGLYPH_SLABS, OnReset);
	}

	public bool SlotIsTaken()
	{
		return currentSnappedPickup != null;
	}

	public HieroglyphSlabModel GetSlabModel()
	{
		return currentSnappedPickup.GetComponent<HieroglyphSlabModel>(); 
	}

	/// <summary>
	/// Only clears this slot; the slab model resets its own placedInSlot from the same event.
	/// </summary>
	private void OnReset(object[] arg0)
	{
		currentSnappedPickup = null;
	}

	/// <summary>
	/// Makes sure you can replace a slab
	/// </summary>
	/// <param name="item"></param>
	private void OnItemPickedUp(object[] item)
	{
		BasePickup itemPickup = (BasePickup)item [0];
		// Only lifting the slab held here frees the slot; picking up other items leaves it taken.
		if (itemPickup != null && itemPickup == currentSnappedPickup) 
		{
			OnReset (null);
		}
	}

	public void OnPointedAt ()
	{
		if (currentSnappedPickup == null) 
		{
			SnapItem ();
		} 
	}

	public void OnPointedAtLeave ()
	{
		CancelSnap ();
	}

	public void OnInteraction (int playerPhotonId)
	{
		ConfirmSnap ();
	}

	/// <summary>
	/// Places this slab is a specific slot with a specific ID
	/// </summary>
	protected override void OnItemPlaced ()
	{
		currentSnappedPickup.GetComponent<HieroglyphSlabModel>().placedInSlot = slot;
		EventManager.TriggerEvent (HieroglyphEventTypes.HIEROGLYPH_SLAB_PLACED_IN_SLOT, new object[] { currentSnappedPickup.GetComponent<HieroglyphSlabModel>() });
	}

	/// <summary>
	/// Tags the slab and raises the event without setting currentSnappedPickup, so SlotIsTaken is
	/// unchanged.
	/// </summary>
	public void PlaceItem(HieroglyphSlabModel slabModel)
	{
		slabModel.placedInSlot = slot;
		EventManager.TriggerEvent (HieroglyphEventTypes.HIEROGLYPH_SLAB_PLACED_IN_SLOT, new object[] { slabModel });
	}

	public string GetUseIndicator ()
	{
		return useIndicator;
	}

	public float GetInteractDistance ()
	{
		return interactionDistance;
	}

	public bool IsInteractable ()
	{
		if (currentSnappedPickup == null) 
		{
			return true;
		}
		return false;
	}
}
