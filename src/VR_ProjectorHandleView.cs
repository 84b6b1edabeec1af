/*
 * Counts full turns of a VR crank. While the ProjectorHandleController reports its handle active,
 * it raises the crank-used and stop-rewind events once enough right turns are made in a row.
 */
using UnityEngine;

public class VR_ProjectorHandleView : VR_HandleBaseView {

    public ProjectorHandleController originalHandleController;
    int rotationsMade = 0;
    bool registerRotations = false;

    public int rotationsRequired = 3;

    void Start () {
        EventManager.StartListening ("CHESS_PUZZLE_GENERATOR_CRANK_TOGGLE", OnInteractionToggle);
    }

    void OnDestroy () {
        EventManager.StopListening ("CHESS_PUZZLE_GENERATOR_CRANK_TOGGLE", OnInteractionToggle);
    }

    void OnInteractionToggle (object[] arg0) {
        registerRotations = (bool) arg0[0];
    }

    protected override void OnFullRotationMade (VR_HandleBaseView.DIR direction) {

        if (!originalHandleController.HandleIsActive ()) {
            return;
        }

        // With rotationsRequired 3, three right turns fire on the third; another right turn fires
        // again since the count stays at or above 3; a left turn resets the count to 0.
        if (direction == VR_HandleBaseView.DIR.RIGHT) {
            rotationsMade++;
        } else {
            rotationsMade = 0;
        }

        if (rotationsMade >= rotationsRequired) {
            EventManager.TriggerEvent ("CHESS_PUZZLE_PROJECTOR_CRANK_USED");
            EventManager.TriggerEvent ("CHESS_PUZZLE_STOP_REWIND");
        }
    }
}
