/*
 * Counts full turns of the generator crank reported as RIGHT while a toggle event has enabled
 * counting, and announces the crank as used once the required count is reached.
 */
using UnityEngine;
using VRTK;

public class VR_GeneratorHandleView : VR_HandleBaseView
{
    int rotationsMade;

    public int rotationsRequired = 3;

    bool registerRotations;

    void Start()
    {
        EventManager.StartListening("CHESS_PUZZLE_GENERATOR_CRANK_TOGGLE", OnInteractionToggle);
    }

    void OnDestroy()
    {
        EventManager.StopListening("CHESS_PUZZLE_GENERATOR_CRANK_TOGGLE", OnInteractionToggle);
    }

    void OnInteractionToggle(object[] arg0)
    {
        registerRotations = (bool)arg0[0];
    }

    protected override void OnFullRotationMade(DIR direction)
    {
        if (!registerRotations)
        {
            return;
        }
        if (direction == DIR.RIGHT)
        {
            rotationsMade++;
        }
        else
        {
            // A LEFT turn resets the count, so the required turns must come in a row; for example,
            // right, right, left, right leaves the count at 1.
            rotationsMade = 0;
        }

        if (rotationsMade >= rotationsRequired)
        {
            // Done turning
            EventManager.TriggerEvent("CHESS_PUZZLE_GENERATOR_CRANK_USED");
            // Raising the toggle with false also stops this handler's counting, because it listens
            // for that same event.
            EventManager.TriggerEvent("CHESS_PUZZLE_GENERATOR_CRANK_TOGGLE", false);
        }
    }
}
