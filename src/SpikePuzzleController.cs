/*
 * Runs the spike floor puzzle across the network. The master client picks a random solution by RPC
 * at the start and after every failure, and every client then shows that solution's book material.
 * A plate in the chosen solution opens the path up to its row. Any other plate raises its spikes
 * and fails the puzzle, and on the client that owns the stepping player it freezes that player and
 * then teleports it back. Completion unlocks achievements on every client, using each client's own
 * role and perfect-play flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SpikePuzzleController : BasePuzzleController
{
    public Transform playerResetPoint;
    public SpikeSolutionModel[] solutions;

    public NavMeshObstacle[] navMeshObstacleRows;

    public MeshRenderer[] openBook;

    public float resetPlayerDelay = 1.0f;

    SpikeSolutionModel chosenSolution;

    PhotonView photonView;

    PlayerInfoModel pModel;

    /// <summary>
    /// Only ever cleared in this class, so it records whether the whole run had no wrong step.
    /// </summary>
    bool perfectPlay = true;

    protected override void CheckSolution()
    {

    }

    protected override void OnPuzzleFail()
    {
        // Only the master picks, so every client gets the same index; the int Random.Range
        // excludes its upper bound, so the index stays inside solutions.
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("SendChosenSpikeSolutionRPC", PhotonTargets.All, Random.Range(0, solutions.Length));
        }

        // Re-activating every obstacle row blocks the whole path again.
        foreach (var row in navMeshObstacleRows)
        {
            row.gameObject.SetActive(true);
        }
        perfectPlay = false;
    }

    protected override void OnPuzzleSolved()
    {

    }

    protected override void RegisterListeners()
    {
        photonView = GetComponent<PhotonView>();
        EventManager.StartListening(SpikeEventTypes.PLAYER_STEPPED_ON_SPIKE_PRESSURE_PLATE, OnPlayerSteppedOnPressurePlate);
        EventManager.StartListening(PuzzleEventTypes.PLAYER_SOLVED_PUZZLE, PuzzleCompleted);
        pModel = ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel;
    }

    protected override void RemoveListeners()
    {
        EventManager.StopListening(SpikeEventTypes.PLAYER_STEPPED_ON_SPIKE_PRESSURE_PLATE, OnPlayerSteppedOnPressurePlate);
        EventManager.StopListening(PuzzleEventTypes.PLAYER_SOLVED_PUZZLE, PuzzleCompleted);
    }

    void PuzzleCompleted(object[] args)
    {
        if ((PuzzleTypes)args[0] == PuzzleTypes.SPIKES)
        {
            photonView.RPC("SpikeAchievementsUnlocked", PhotonTargets.All);
        }
    }

    [PunRPC]
    void SpikeAchievementsUnlocked()
    {
        // Each client unlocks the achievement for its own role and reports its own perfectPlay
        // value.
        if (pModel.GetUserRole() == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE)
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "SPIKE_PUZZLE_ROAM");
        }
        else
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "SPIKE_PUZZLE_STUDY");
        }

        if (perfectPlay)
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "PERFECT_PLAY_SPIKE_PUZZLE");
        }

        // Notify everyone else that they achieved this new achievement too!
        EventManager.TriggerEvent(PuzzleEventTypes.PUZZLE_PERFECT_PLAY_STATUS, perfectPlay, false);
    }

    protected override void StartPuzzle(GameObject playerThatTriggeredIt)
    {
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("SendChosenSpikeSolutionRPC", PhotonTargets.All, Random.Range(0, solutions.Length));
        }
    }

    [PunRPC]
    void SendChosenSpikeSolutionRPC(int solutionIndex)
    {
        chosenSolution = solutions[solutionIndex];

        foreach (var book in openBook)
        {
            book.material = chosenSolution.openBookMaterial;
        }
    }

    void OnPlayerSteppedOnPressurePlate(object[] args)
    {
        // args[0] is the plate's view ID and args[1] the player's view ID, as raised by
        // SpikePressurePlateSlotView; chosenSolution must already be set by
        // SendChosenSpikeSolutionRPC.
        var pressurePlateView = PhotonView.Find((int)args[0]).GetComponent<SpikePressurePlateSlotView>();

        // Only membership is checked, not order: a plate anywhere in the sequence counts as safe.
        for (int i = 0; i < chosenSolution.solutionSequence.Length; i++)
        {
            if (chosenSolution.solutionSequence[i].slotID == pressurePlateView.slotID)
            {
                // The tens digit of a slot ID is its row: slot 23 gives row 2, so rows 0 to 2 lose
                // their obstacles and rows 3 onward keep them.
                int currentRowID = (int)Mathf.Floor(pressurePlateView.slotID / 10);

                for (int j = 0; j < navMeshObstacleRows.Length; j++)
                {
                    navMeshObstacleRows[j].gameObject.SetActive(j > currentRowID);
                }

                return;
            }
        }

        pressurePlateView.RaiseSpikes();

        OnPuzzleFail();

        GameObject player = PhotonView.Find((int)args[1]).gameObject;
        // Only the owner of the stepping player freezes and moves it, so the reset runs once.
        if (!player.GetComponent<PhotonView>().isMine) return;

        EventManager.TriggerEvent("playerTogglePlayerMovement", false);
        StartCoroutine(ResetPlayer(player));
    }

    /// <summary>
    /// Movement stays off for resetPlayerDelay seconds, 1 by default, before it is restored and the
    /// player is teleported to playerResetPoint.
    /// </summary>
    IEnumerator ResetPlayer(GameObject player)
    {
        yield return new WaitForSeconds(resetPlayerDelay);

        EventManager.TriggerEvent("playerTogglePlayerMovement", true);
        EventManager.TriggerEvent("playerTeleportPlayer", player.GetComponent<PhotonView>().viewID, playerResetPoint);
    }
}
