/*
 * Connects a VR snap drop zone to the hieroglyph puzzle. Snapping a slab records this zone's slot
 * on the slab's HieroglyphSlabModel, raises the placed event and turns off the slab's highlight.
 * Unsnapping raises the removed event and then sets the slab's slot to EMPTY.
 */
using UnityEngine;
using VRTK;

[RequireComponent (typeof (HieroglyphSlabSlotView))]
public class VR_HieroglyphSlabSlotView : VRTK_SnapDropZone {

    public override void OnObjectSnappedToDropZone (SnapDropZoneEventArgs e) {

        base.OnObjectSnappedToDropZone (e);

        Debug.Log ("[VR_HieroglyphSlabSlotView] snap: " + e.snappedObject);

        var slabModel = e.snappedObject.GetComponent<HieroglyphSlabModel> ();
        slabModel.placedInSlot = GetComponent<HieroglyphSlabSlotView> ().slot;
        EventManager.TriggerEvent ("HIEROGLYPH_PUZZLE_HIEROGLYPH_SLAB_PLACED_IN_SLOT", slabModel);

        e.snappedObject.GetComponent<VRTK_InteractableObject> ().ToggleHighlight (false);
    }

    public override void OnObjectUnsnappedFromDropZone (SnapDropZoneEventArgs e) {

        base.OnObjectUnsnappedFromDropZone (e);

        Debug.Log ("[VR_HieroglyphSlabSlotView] unsnap: " + e.snappedObject);

        var slabModel = e.snappedObject.GetComponent<HieroglyphSlabModel> ();
        // The removed event is raised before the slot is cleared, so listeners still see the slot
        // the slab left.
        EventManager.TriggerEvent ("HIEROGLYPH_PUZZLE_HIEROGLYPH_SLAB_REMOVED_FROM_SLOT", slabModel);
        slabModel.placedInSlot = HieroglyphSlabSlotView.Slot.EMPTY;
    }
}
