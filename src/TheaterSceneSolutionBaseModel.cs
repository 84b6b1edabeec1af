/*
 * Checks one theater scene by comparing each prop's position index with the entry at the same slot
 * of propCorrectPositionIndex, which must be at least as long as sceneProps.
 */
using UnityEngine;

public abstract class TheaterSceneSolutionBaseModel : MonoBehaviour
{
    public SceneProp[] sceneProps;
    public int[] propCorrectPositionIndex;

    public virtual bool CheckSolution()
    {
        bool isCorrect = true;
        // An expected 0 accepts any current index from 0 to 2, and other values must match
        // exactly: expected [0, 3] passes [2, 3] but not [2, 1]. An empty prop list returns true.
        for (int i = 0; i < sceneProps.Length; i++)
        {
            //GOOD: 0 and (1 OR 2)
            if (propCorrectPositionIndex[i] == 0 && (sceneProps[i].currentPositionIndex >= 0 && sceneProps[i].currentPositionIndex <= 2))
            {
            }
            else if (sceneProps[i].currentPositionIndex != propCorrectPositionIndex[i])
            {
                isCorrect = false;
                break;
            }
        }
        return isCorrect;
    }
}
