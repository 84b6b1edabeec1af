using UnityEngine;

/// <summary>
/// Scene five also needs the red light on.
/// </summary>
public class TheaterSceneFiveSolutionModel : TheaterSceneSolutionBaseModel
{
    bool redLightIsOn;

    void Start()
    {
        EventManager.StartListening(TheaterEventTypes.RED_LIGHT_SWITCH_TOGGLED, OnRedLightSwitchToggled);
    }

    private void OnDestroy()
    {
        EventManager.StopListening(TheaterEventTypes.RED_LIGHT_SWITCH_TOGGLED, OnRedLightSwitchToggled);
    }

    public override bool CheckSolution()
    {
        bool standardSolutionSuccess = base.CheckSolution();

        // If the standard solution fails, we immediately return false;
        if (!standardSolutionSuccess)
        {
            return false;
        }

        // Second part of the solution requires the red light being on
        if (!redLightIsOn)
        {
            return false;
        }

        return true;
    }

    void OnRedLightSwitchToggled(object[] args)
    {
        // Holds the latest state the switch reported. It starts off.
        redLightIsOn = (bool)args[0];
    }
}
