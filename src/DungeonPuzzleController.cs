/*
 * Handles the end of the dungeon puzzle. Every drop-gate switch pull is recorded in order.
 * Reaching the end compares that record with the inspector's perfect solution, then unlocks the
 * listed doors and raises the achievement events. The perfect-play flag only ever changes from
 * true to false.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonPuzzleController : BasePuzzleController {

    public DoorView[] doorsToOpen;
    
    PlayerInfoModel pModel;

    public MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE[] perfectSolution;

    private bool perfectPlay = true;
    private List<MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE> switchList = new List<MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE>();

    protected override void RegisterListeners()
    {
		EventManager.StartListening(DungeonEventTypes.END_OF_DUNGEON_REACHED, EndReached);
        // Every pull is recorded, white levers included, so they count toward the length check.
        EventManager.StartListening(DungeonEventTypes.DROP_GATE_SWITCH_PULLED, AddLeverToList);
        pModel = (ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel);
    }

    protected override void RemoveListeners()
    {
		EventManager.StopListening(DungeonEventTypes.END_OF_DUNGEON_REACHED, EndReached);
        EventManager.StopListening(DungeonEventTypes.DROP_GATE_SWITCH_PULLED, AddLeverToList);
    }

    protected override void CheckSolution()
    {  

    }

    protected override void OnPuzzleFail()
    {
     
    }

    protected override void OnPuzzleSolved()
    {   
        EventManager.TriggerEvent("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PuzzleTypes.DUNGEON);

        foreach (DoorView door in doorsToOpen) {
            if (door != null) {
                EventManager.TriggerEvent("INTERACTION_DOOR_UNLOCK",door.photonView.viewID,true);
            }
        }

        // Every client reaches the end through its own trigger, and each reads its own pModel role
        // and perfectPlay.
        DungeonAchievementsUnlocked();
	}

    [PunRPC]
    private void DungeonAchievementsUnlocked()
    {
        // Role one gets the roam achievement; any other role gets the study one.
        if (pModel.GetUserRole() == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE)
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "DUNGEON_PUZZLE_ROAM");
        }
        else
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "DUNGEON_PUZZLE_STUDY");
        }

        if (perfectPlay)
        { 
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "PERFECT_PLAY_DUNGEON_PUZZLE");
        }

        EventManager.TriggerEvent("PUZZLE_EVENT_PUZZLE_PERFECT_PLAY_STATUS", perfectPlay, false);
    }

    protected override void StartPuzzle(GameObject playerThatTriggeredIt)
    {

    }

    private void EndReached(params object[] arg0)
    {
        
		// Lengths must match before the element-wise comparison. For example, solution [RED, BLUE]
		// against pulls [RED, BLUE, WHITE] fails on length alone.
		if(perfectSolution.Length == switchList.Count){
			for(int i = 0; i < perfectSolution.Length; i++){
				if(perfectSolution[i] != switchList[i]){ 
					perfectPlay = false;
				}
			}
		}else{
			perfectPlay = false;
		}
	
        OnPuzzleSolved();
	}

    private void AddLeverToList(params object[] switchType)
    {
        // The first argument is the pulled switch's colour, as raised by MazeDoorSwitch.
        switchList.Add((MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE)switchType[0]);
    }
}
