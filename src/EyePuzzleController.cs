/*
 * Runs the two-glyph eye puzzle across the network. The master client picks a random solution and
 * sends its index to the others, so every client raises the solution-set event with the same
 * model. Glyph presses are taken in pairs and checked against the solution's first two glyph
 * indices. Success unlocks the doors and sends an RPC to all clients for achievements; failure
 * restarts the pair and clears perfect play.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class EyePuzzleController: BasePuzzleController {

    public EyePuzzleModel[] eyePuzzleSolutions;
    public DoorView[] doorToOpen;
    public GameObject symbolWall;

    private EyePuzzleModel chosenSolution;

    private bool firstPick;
    private int firstId;
    private int secondId;
    
    PlayerInfoModel pModel;

    private bool perfectPlay = true;

    protected override void RegisterListeners()
    {
        EventManager.StartListening(EyesEventTypes.EYES_SYMBOL_PRESS, PlayerPressedGlyph);
        EventManager.StartListening("calculatePuzzleSolution", SetSolution);

        pModel = (ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel);
        firstPick = true;

        // The wall stays hidden until StartPuzzle shows it.
        symbolWall.SetActive(false);

    }

    protected override void RemoveListeners()
    {
        EventManager.StopListening(EyesEventTypes.EYES_SYMBOL_PRESS, PlayerPressedGlyph);
        EventManager.StopListening("calculatePuzzleSolution", SetSolution);
    }

    protected override void StartPuzzle(GameObject playerThatTriggeredIt)
    {
        symbolWall.SetActive(true);
        EventManager.TriggerEvent(EyesEventTypes.EYES_TOGGLE);
    }

    protected override void CheckSolution()
    {
        // Order matters: with glyphIndex [2, 5], pressing 5 and then 2 fails.
        if (firstId == chosenSolution.glyphIndex[0] && secondId == chosenSolution.glyphIndex[1])
        {
            OnPuzzleSolved();
        }
        else
        {
            OnPuzzleFail();
        }
    }

    protected override void OnPuzzleSolved()
    {
        EventManager.TriggerEvent("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", PuzzleTypes.EYES);

        foreach (DoorView door in doorToOpen) {
            if (door != null) {
                EventManager.TriggerEvent("INTERACTION_DOOR_UNLOCK",door.photonView.viewID,true);
            }
        }

        // PhotonTargets.All includes this client, so its achievements are also raised through this
        // RPC.
        GetComponent<PhotonView>().RPC("EyePuzzleCompleted", PhotonTargets.All, new object[0]);
    }

    [PunRPC]
    private void EyePuzzleCompleted()
    {
        // Each client checks its own role from its own player model.
        if (pModel.GetUserRole() == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE)
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "EYES_PUZZLE_ROAM");
        }
        else
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "EYES_PUZZLE_STUDY");
        }

        if (perfectPlay)
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "PERFECT_PLAY_EYES_PUZZLE");
        }

        EventManager.TriggerEvent("PUZZLE_EVENT_PUZZLE_PERFECT_PLAY_STATUS", perfectPlay, false);
    }

    protected override void OnPuzzleFail()
    {
        EventManager.TriggerEvent("PUZZLE_EVENT_PLAYER_FAILS", PuzzleTypes.EYES);
        EventManager.TriggerEvent(EyesEventTypes.EYE_PUZZLE_FAILED);
        // Resetting firstPick makes the next press start a new pair.
        firstPick = true;

        perfectPlay = false;
    }

    private void SetSolution(params object[] puzzle)
    {
        //Check the puzzle that sent it
        if ((PuzzleTypes)puzzle[0] == puzzleType)
        {
            // Only the master client picks a solution; the other clients receive it through
            // ReceiveSolutionFromMaster.
            if (PhotonNetwork.isMasterClient)
            {
                SetupSolution();
            }
        }
    }

    private void SetupSolution()
    {
        // The upper bound is exclusive for ints, so solutionIndex is always a valid index unless the
        // array is empty.
        int solutionIndex = Random.Range(0, eyePuzzleSolutions.Length);

        chosenSolution = eyePuzzleSolutions[solutionIndex];

        EventManager.TriggerEvent(EyesEventTypes.EYE_SOLUTION_SET, chosenSolution);

        // Only the index is sent, and each receiver looks it up in its own eyePuzzleSolutions.
        // Every client must therefore list the solutions in the same order.
        GetComponent<PhotonView>().RPC("ReceiveSolutionFromMaster", PhotonTargets.Others, solutionIndex);

        Debug.Log("[EyePuzzleController]: Solution Set");
    }

    [PunRPC]
    void ReceiveSolutionFromMaster(int index)
    {
        // An index outside the local array throws here.
        chosenSolution = eyePuzzleSolutions[index];
        EventManager.TriggerEvent(EyesEventTypes.EYE_SOLUTION_SET, chosenSolution);
    }

    private void PlayerPressedGlyph(params object[] index)
    {
        // The first press stores the glyph id; the second press stores its id and checks the pair
        // immediately.
        if (firstPick)
        {
            firstId = (int)index[0];
            firstPick = false;
        }
        else
        {
            secondId = (int)index[0];
            CheckSolution();
        }
    }
}
