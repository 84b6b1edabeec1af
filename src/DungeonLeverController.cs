using UnityEngine;

public class DungeonLeverController : Photon.PunBehaviour {

    public MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE[] perfectSequence;

    private ProgressionModel progressionModel;

    private int currentMoveIndex = -1;
    private bool perfectSequenceActive = true;

	// Use this for initialization
	void Start () {
        EventManager.StartListening(DungeonEventTypes.DROP_GATE_SWITCH_PULLED, OnDungeonGateSwitchPulled);

        progressionModel = ModelManager.instance.GetModel("ProgressionModel") as ProgressionModel;
	}
	
    void OnDestroy()
    {
        EventManager.StopListening(DungeonEventTypes.DROP_GATE_SWITCH_PULLED, OnDungeonGateSwitchPulled);
    }

    /// <summary>
    /// Sets the flag only on the client that receives it; nothing in this class sends this RPC.
    /// </summary>
    [PunRPC]
    void UnlockPerfectPlayDungeonPuzzleRPC()
    {
        progressionModel.perfectPlayDungeonPuzzle = true;
    }

    // call back listeners
    private void OnDungeonGateSwitchPulled(params object[] arg0)
    {
        if (perfectSequenceActive == false)
            return;

        // polymorphism is hidden by the events signatures (params object[])
        MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE switchType = (MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE)arg0[0];
        // White levers are skipped before the index moves, so they never shift the comparison with
        // perfectSequence.
        if (switchType == MazeDoorSwitch.MAZE_DOOR_SWITCH_TYPE.WHITE)
            return;         // white levers dont count and you can hit them as many times as you want. so early out of the event

        currentMoveIndex++;
        if (currentMoveIndex >= perfectSequence.Length)
        {
            // solution is never perfect if they flick the extra lever
            progressionModel.perfectPlayDungeonPuzzle = false;
        }
        else if (perfectSequence[currentMoveIndex] != switchType)
        {
            // sequence is not perfect
            progressionModel.perfectPlayDungeonPuzzle = false;
        }

        // This copies the model flag, so once it is false every later pull returns at the first
        // check.
        perfectSequenceActive = progressionModel.perfectPlayDungeonPuzzle;
    }
}
