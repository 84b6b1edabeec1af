/*
 * Detects full turns of a VRTK wheel from the order in which the handle passes marker triggers,
 * each of which carries a value. Subclasses receive the direction of each detected turn through
 * OnFullRotationMade.
 */
using UnityEngine;
using VRTK;
using System.Collections.Generic;

public abstract class VR_HandleBaseView : VRTK_Wheel
{
    protected enum DIR
    {
        LEFT,
        RIGHT
    }

    /// <summary>
    /// Marker values passed since the current sequence began.
    /// </summary>
    List<float> visitedNodes = new List<float>();

    public void OnValueTriggerEntered(float value)
    {
        bool alreadyExists = false;

        for (int i = 0; i < visitedNodes.Count; i++)
        {
            if (visitedNodes[i] == value)
            {
                alreadyExists = true;
                break;
            }
        }

        // Passing a marker that is already in the list starts a new sequence from that marker.
        if (alreadyExists == true)
        {
            visitedNodes.Clear();
        }


        visitedNodes.Add(value);

        // After exactly four distinct markers, the first neighbouring pair (wrapping around) with
        // neither value equal to 100 decides the direction; a rising pair means RIGHT. For
        // example, 0, 25, 50, 75 gives 0<25, so RIGHT. The list is not cleared here, so another
        // report needs a repeated marker to restart the sequence.
        if (visitedNodes.Count == 4)
        {
            for (int i = 0; i < visitedNodes.Count; i++)
            {
                if (visitedNodes[i] != 100 && visitedNodes[(i + 1) % visitedNodes.Count] != 100)
                {
                    if (visitedNodes[i] < visitedNodes[(i + 1) % visitedNodes.Count])
                    {
                        OnFullRotationMade(DIR.RIGHT);
                    }
                    else
                    {
                        OnFullRotationMade(DIR.LEFT);
                    }
                    break;
                }
            }
        }
    }

    protected abstract void OnFullRotationMade(DIR direction);
}
