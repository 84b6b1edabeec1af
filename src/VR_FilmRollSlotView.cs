/*
 * A VRTK snap drop zone for film rolls that logs snaps and unsnaps. On each snap it also raises
 * the chess puzzle's film-roll-placed event and turns off the snapped object's highlight.
 */
using UnityEngine;
using VRTK;

[RequireComponent(typeof(FilmRollSlotView))]
public class VR_FilmRollSlotView : VRTK_SnapDropZone
{
    public override void OnObjectSnappedToDropZone(SnapDropZoneEventArgs e)
    {
        base.OnObjectSnappedToDropZone(e);

        Debug.Log("[VR_FilmRollSlotView] snap: " + e.snappedObject);

        EventManager.TriggerEvent("CHESS_PUZZLE_FILM_ROLL_PLACED");
        e.snappedObject.GetComponent<VRTK_InteractableObject>().ToggleHighlight(false);
    }

    public override void OnObjectUnsnappedFromDropZone(SnapDropZoneEventArgs e)
    {
        base.OnObjectUnsnappedFromDropZone(e);

        Debug.Log("[VR_FilmRollSlotView] unsnap: " + e.snappedObject);
    }
}
