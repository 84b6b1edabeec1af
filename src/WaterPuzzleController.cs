/*
 * Runs the water puzzle. The master client picks a random solution and sends its index by RPC, and
 * every client shows that solution's nameplate material. Valve events are tracked until the open
 * valves match the solution. Starting the puzzle raises the water and records drowning as the
 * cause of death. Solving it sends an RPC to all clients that lowers the water, marks the puzzle
 * solved and unlocks achievements. A separate list of every valve turn decides perfect play.
 * Head-in-water events become camera effect events that carry the underwater time limit.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

[RequireComponent(typeof(PhotonView))]
public class WaterPuzzleController : BasePuzzleController
{
	public enum VALVE_COLORS
	{
		RED,
		BLUE,
		YELLOW,
	}

	public enum VALVE_SOLUTION_COLOR
	{
		ORANGE,
		PURPLE,
		GREEN,
	}

	/// <summary>
	/// Only the index is sent over the network, so this array must be in the same order on every
	/// client.
	/// </summary>
	public WaterPuzzleSolutionModel[] solutions;
	public DoorView[] doorsToOpen;

    public float maxUnderwaterTime;

	WaterPuzzleSolutionModel chosenSolution;
	/// <summary>
	/// Colours of the valves currently open: a colour is added on open and removed on close.
	/// </summary>
	List<VALVE_COLORS> openValves = new List<VALVE_COLORS>();
	/// <summary>
	/// Gets one entry for every turn, whether opening or closing, and is never cleared here.
	/// </summary>
	List<VALVE_COLORS> perfectPlayValves = new List<VALVE_COLORS>();
    PlayerInfoModel pModel;
	bool perfectPlay = true;

	protected override void RegisterListeners()
	{
		EventManager.StartListening("calculatePuzzleSolution", SetSolution);
		EventManager.StartListening(WaterEventTypes.VALVE_TURNED, ValveTurned);
		EventManager.StartListening(WaterEventTypes.OPEN_DOORS, OpenDoors);
        EventManager.StartListening(WaterEventTypes.PLAYER_DROWNED, OnPlayerDrowned);
        EventManager.StartListening(WaterEventTypes.PLAYER_HEAD_IN_WATER, OnPlayerHeadInWater);

        // Cached here for the role check when achievements are unlocked.
        pModel = ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel;
	}

	protected override void RemoveListeners()
	{
		EventManager.StopListening("calculatePuzzleSolution", SetSolution);
		EventManager.StopListening(WaterEventTypes.VALVE_TURNED, ValveTurned);
		EventManager.StopListening(WaterEventTypes.OPEN_DOORS, OpenDoors);
        EventManager.StopListening(WaterEventTypes.PLAYER_DROWNED, OnPlayerDrowned);
        EventManager.StopListening(WaterEventTypes.PLAYER_HEAD_IN_WATER, OnPlayerHeadInWater);
	}

    #region OnPlayerDrowned
    private void OnPlayerDrowned(object[] arg0)
    {
        EventManager.TriggerEvent("gameGameOver", new object[] { false });
    }
    #endregion

    #region PuzzleStart
    protected override void StartPuzzle( GameObject playerThatTriggeredIt )
	{
		EventManager.TriggerEvent(WaterEventTypes.WATER_PUZZLE_STARTED);
		EventManager.TriggerEvent(WaterEventTypes.RAISE_WATER_LEVEL, new object [] {true});
        GameOverModel gameOverModel = ModelManager.instance.GetModel("GameOverState") as GameOverModel;
        gameOverModel.SetCauseOfDeath("Drowned");
	}
	#endregion

	#region PuzzleSolution
	protected override void OnPuzzleSolved()
	{
		EventManager.TriggerEvent("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", new object [] { PuzzleTypes.WATER });
		EventManager.TriggerEvent(WaterEventTypes.WATER_PUZZLE_COMPLETED);
		EventManager.TriggerEvent(WaterEventTypes.RAISE_WATER_LEVEL, new object [] {false});

		// Example: the solution needs {RED, BLUE}. Opening RED then BLUE gives [RED, BLUE]; the
		// counts match, both are removed, the list is empty and perfect play holds. Opening and
		// then closing YELLOW as well gives four entries, so the count differs and perfectPlay
		// becomes false.
		if ( perfectPlayValves.Count == chosenSolution.valvesNeeded.Length )
		{
			//Remove the valves from the perfect play list valves that need to be turned on (should be an empty list afterwards == perfectPlay)
			for ( int i = 0; i < chosenSolution.valvesNeeded.Length; i++)
			{
				if ( perfectPlayValves.Contains( chosenSolution.valvesNeeded[i] ) )
				{
					perfectPlayValves.Remove(chosenSolution.valvesNeeded[i]);
				}
			}

			//If there are any valves left in the list, which shouldn't have been pressed, perfect play is nullified
			if (perfectPlayValves.Count > 0)
				perfectPlay = false;
		}
		else
		{
			perfectPlay = false;
		}

		// This runs on every client inside PlayerSolvedWaterPuzzle, so each client unlocks its own.
		WaterPuzzleAchievementsUnlocked();
	}

	/// <summary>
	/// Here it is called directly rather than over the network. Role one unlocks the roam
	/// achievement and any other role unlocks the study one.
	/// </summary>
	[PunRPC]
	private void WaterPuzzleAchievementsUnlocked()
	{
		if (pModel.GetUserRole() == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE)
			EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", new object[] { "WATER_PUZZLE_ROAM" });
		else
			EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", new object[] { "WATER_PUZZLE_STUDY" });

		if (perfectPlay)
			EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", new object[] { "PERFECT_PLAY_WATER_PUZZLE" });

        // Reports the perfect play result, with false as the second payload element.
        EventManager.TriggerEvent("PUZZLE_EVENT_PUZZLE_PERFECT_PLAY_STATUS", new object[] { perfectPlay, false });
	}

	private void OpenDoors(object[] arg0)
	{
		foreach ( DoorView door in doorsToOpen)
		{
			// Null entries in doorsToOpen are skipped.
			if ( door != null )
			{
				EventManager.TriggerEvent("INTERACTION_DOOR_UNLOCK", new object [] { door.photonView.viewID, true } );
			}
		}
	}

	protected override void OnPuzzleFail() { }

	protected override void CheckSolution()
	{
		// Order does not matter, only the count and membership. Example: needed {RED, YELLOW} with
		// open [YELLOW, RED] passes, while open [RED, BLUE] returns when it reaches YELLOW.
		if ( openValves.Count == chosenSolution.valvesNeeded.Length )
		{
			for ( int i = 0; i < chosenSolution.valvesNeeded.Length; i++)
			{
				if ( !openValves.Contains( chosenSolution.valvesNeeded[i] ) )
				{
					return;
				}
			}
			
			// Sent to all clients including this one, so OnPuzzleSolved runs everywhere.
			GetComponent<PhotonView>().RPC("PlayerSolvedWaterPuzzle", PhotonTargets.All);
		}
	}

	[PunRPC]
	void PlayerSolvedWaterPuzzle()
	{
		OnPuzzleSolved();
	}
	#endregion

	#region SetSolution
	private void SetSolution(object [] puzzle)
	{
		// Only the master client picks, so all clients end up with one solution; the others
		// receive it through GetSolutionFromMaster.
		if ( (PuzzleTypes)puzzle[0] == this.puzzleType && PhotonNetwork.isMasterClient)
		{
			CalculateSolution();
		}
	}

	private void CalculateSolution()
	{
		// The integer overload excludes the upper bound, so the index is always within the array.
		int index = Random.Range(0, solutions.Length);
		chosenSolution = solutions[index];
		EventManager.TriggerEvent( WaterEventTypes.SET_DOOR_MATERIAL, new object[] {chosenSolution.namePlateMaterial});
		// Sent to Others only, because the master has already applied the material just above.
		GetComponent<PhotonView>().RPC("GetSolutionFromMaster", PhotonTargets.Others, new object [] { index } );
	}

	[PunRPC]
	void GetSolutionFromMaster( int solutionIndex )
	{
		chosenSolution = solutions[solutionIndex];
		EventManager.TriggerEvent( WaterEventTypes.SET_DOOR_MATERIAL, new object[] {chosenSolution.namePlateMaterial});
	}
	#endregion

	#region ValveTurned
	private void ValveTurned(object [] indexState)
	{
		// The payload is [colour, isOpen].
		if ((bool)indexState[1])
		{
			openValves.Add( (VALVE_COLORS)indexState[0] );
		}
		else
		{
			// Remove takes out the first matching entry and does nothing if the colour is absent.
			openValves.Remove( (VALVE_COLORS)indexState[0] );
        }

		// Every turn is recorded here, so any extra turn breaks perfect play.
		perfectPlayValves.Add( (VALVE_COLORS)indexState[0] );

		CheckSolution();
	}
	#endregion

    #region OnPlayerHeadInWater
    private void OnPlayerHeadInWater(object[] state)
    {
        bool headIn = (bool)state[0];

        if (headIn)
        {
            // state[1] is the player ID; the time limit goes along with the start of the effect.
            EventManager.TriggerEvent("playerStartCameraWaterEffect", new object[] { (int)state[1], maxUnderwaterTime });
        }
        else
        {
            EventManager.TriggerEvent("playerRemovecameraWaterEffect", new object[] { (int)state[1] });
        }
    }
    #endregion
}
