/*
 * Inspector-editable data for one solution: the valves that must be open, its colour and the door
 * nameplate material.
 */
using UnityEngine;

[System.Serializable]
public class WaterPuzzleSolutionModel
{
	public string name = "Name of the solution";
	public WaterPuzzleController.VALVE_COLORS[] valvesNeeded;
	public WaterPuzzleController.VALVE_SOLUTION_COLOR colorOfSolution;
	public Material namePlateMaterial;
}
