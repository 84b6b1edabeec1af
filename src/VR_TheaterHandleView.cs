/*
 * Turns each full turn of a VR handle into a THEATER_PUZZLE_MOVE_THEATER_PROP event for the
 * configured prop, with a step of -1 for a left turn and +1 for any other direction.
 */
using UnityEngine;

public class VR_TheaterHandleView : VR_HandleBaseView {
    public SceneProp.SCENE_PROP controlledSceneProp;

    protected override void OnFullRotationMade (VR_HandleBaseView.DIR direction) {
        if (direction == VR_HandleBaseView.DIR.LEFT) {
            EventManager.TriggerEvent ("THEATER_PUZZLE_MOVE_THEATER_PROP", controlledSceneProp, -1);
        } else {
            EventManager.TriggerEvent ("THEATER_PUZZLE_MOVE_THEATER_PROP", controlledSceneProp, 1);
        }
    }
}
