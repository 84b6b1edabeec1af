using UnityEngine;

public class TheaterSceneTwoSolutionModel : TheaterSceneSolutionBaseModel
{
    public override bool CheckSolution()
    {
        bool standardSolutionSuccess = base.CheckSolution();

        // If the standard solution fails, we immediately return false;
        if (!standardSolutionSuccess)
        {
            return false;
        }

        return true;
    }
}
