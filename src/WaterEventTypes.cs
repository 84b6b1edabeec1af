using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Event names are prefixed to keep them apart from other puzzles' events in the shared event
/// manager.
/// </summary>
public class WaterEventTypes
{
	private const string PREFIX = "WaterPuzzle";

	//PAYLOAD:
	//Valve color the player interacted with; VALVE_COLORS
	public const string VALVE_TURNED = PREFIX + "VALVE_TURNED";

	//PAYLOAD:
	//Material for the door namePlate
	public const string SET_DOOR_MATERIAL = PREFIX + "SET_DOOR_MATERIAL";

	//PAYLOAD:
	//Gets called whenever the game detects that the player is in water at the spesific location
	//Index 1: player Photon ID;
	//Index 2: Is the player in the critical zone;
	public const string PLAYER_IN_WATER = PREFIX + "PLAYER_IN_WATER";

	//PAYLOAD:
	//Gets called whenever the game detects that the player is in water with his head
	public const string PLAYER_HEAD_IN_WATER = PREFIX + "PLAYER_HEAD_IN_WATER";

	//PAYLOAD:
	//bool true - raise water;
	//bool false - lower water;
	public const string RAISE_WATER_LEVEL = PREFIX + "RAISE_WATER_LEVEL";

	//PAYLOAD:
	//NONE
	public const string WATER_PUZZLE_STARTED = PREFIX + "WATER_PUZZLE_STARTED";

	//PAYLOAD:
	//NONE
	public const string WATER_PUZZLE_COMPLETED = PREFIX + "WATER_PUZZLE_COMPLETED";

	//PAYLOAD:
	//NONE
	public const string OPEN_DOORS = PREFIX + "OPEN_DOORS";

    //PAYLOAD:
    //NONE
    public const string PLAYER_DROWNED = PREFIX + "PLAYER_DROWNED";
}
