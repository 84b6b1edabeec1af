using UnityEngine;

public class HieroglyphPuzzleController : BasePuzzleController 
{
	public DoorView[] doorsToOpen; // ref to the doors that need to open when puzzle has been completed
	public HieroglyphSolutionModel[] solutions; // ref to all the solutions
	private HieroglyphSolutionModel currentSolution; // ref to the current solution that is playable
	private int solutionIndex; // ref to the index of the choosen solution
	private PlayerInfoModel pModel; // ref to the player info model
	private bool perfectPlay = true; // if the player solved the puzzle by using perfect play

	/// <summary>
	/// Registers all the listeners
	/// </summary>
	protected override void RegisterListeners ()
	{
		EventManager.StartListening (HieroglyphEventTypes.HIEROGLYPH_SLAB_PLACED_IN_SLOT, OnSlabPlacedInSlot);
		EventManager.StartListening (HieroglyphEventTypes.HIEROGLYPH_SLAB_REMOVED_FROM_SLOT, OnSlabRemovedFromSlot);
		EventManager.StartListening ("INTERACTION_ITEM_PICKEDUP", OnItemPickedUp);
		EventManager.StartListening("calculatePuzzleSolution", SetSolution);
		pModel = ModelManager.instance.GetModel ("PlayerInfoModel") as PlayerInfoModel;
	}

	private void SendSolutionToClient()
	{
		// Sent to all clients, the master included, so the master also sets its own solution
		// through SendSolutionRPC.
		GetComponent<PhotonView> ().RPC ("SendSolutionRPC", PhotonTargets.All, new object[]{solutionIndex});
	}

	/// <summary>
	/// Removes all the no longer needed listeners
	/// </summary>
	protected override void RemoveListeners ()
	{
		EventManager.StopListening (HieroglyphEventTypes.HIEROGLYPH_SLAB_PLACED_IN_SLOT, OnSlabPlacedInSlot);
		EventManager.StopListening (HieroglyphEventTypes.HIEROGLYPH_SLAB_REMOVED_FROM_SLOT, OnSlabRemovedFromSlot);
		EventManager.StopListening ("INTERACTION_ITEM_PICKEDUP", OnItemPickedUp);
		EventManager.StopListening("calculatePuzzleSolution", SetSolution);
	}

	/// <summary>
	/// Makes sure tthe current solution removes a given slab from a slot
	/// </summary>
	/// <param name="arg0"></param>
	private void OnSlabRemovedFromSlot (object[] arg0)
	{
		if (currentSolution != null) 
		{
			currentSolution.RemoveSlabFromSlot ((HieroglyphSlabModel)arg0 [0]);
		}
	}

	/// <summary>
	/// Randomly picks a solution
	/// </summary>
	/// <param name="puzzle"></param>
	private void SetSolution(object[] puzzle)
	{
		// Only the master picks, so both players share one solution index.
		if ((PuzzleTypes)puzzle [0] == puzzleType && PhotonNetwork.isMasterClient) 
		{
			// The integer Range excludes the upper bound, giving an index from 0 to Length-1; an
			// empty array gives 0, which fails when used.
			solutionIndex = Random.Range(0, solutions.Length);
			Debug.Log("SetSolutionAtStart: " + solutionIndex);
			// Resent every 2 seconds until the other client confirms with ClientHasSolution.
			InvokeRepeating ("SendSolutionToClient", 0.0f, 2.0f);
		}
	}
		
	/// <summary>
	/// Makes sure a slab is placed in a certain slot
	/// </summary>
	/// <param name="arg0"></param>
	private void OnSlabPlacedInSlot (object[] arg0)
	{
		HieroglyphSlabModel slabModel = (HieroglyphSlabModel)arg0 [0];
		// Placements before any solution has arrived are dropped and not replayed later.
		if (currentSolution != null) 
		{
			currentSolution.PlaceSlabInSlot (slabModel);
			CheckSolution ();
		}
	}

	/// <summary>
	/// Makes sure resets a slab from teh solution if the player picks it up
	/// </summary>
	/// <param name="item"></param>
	private void OnItemPickedUp (object[] item)
	{
		// Any BasePickup can arrive here; only those with a slab model affect the solution.
		HieroglyphSlabModel slabModel = ((BasePickup)item [0]).gameObject.GetComponent<HieroglyphSlabModel> ();
		if (slabModel != null && currentSolution != null) 
		{
			currentSolution.RemoveSlabFromSlot (slabModel);
		}
	}

	/// <summary>
	/// Opens the doors when the puzzle is solved if you are the masterclient
	/// </summary>
	private void OpenDoorsOnPuzzleSolved()
	{
		// Only the master raises the unlock, so each door is unlocked once over the network.
		if (PhotonNetwork.isMasterClient) 
		{
			foreach (DoorView door in doorsToOpen) 
			{
				EventManager.TriggerEvent ("INTERACTION_DOOR_UNLOCK", new object[] { door.photonView.viewID, true });
			}
		}
	}

	/// <summary>
	/// Checks if the solution is correct and all slot are currently taken
	/// </summary>
	protected override void CheckSolution ()
	{
		// No check runs until all three slots hold a slab.
		if (currentSolution.AllSlotsAreTaken ()) 
		{
			if (currentSolution.SolutionIsCorrect ()) 
			{
				// Solve and fail go through RPCs so both players run the same result.
				GetComponent<PhotonView> ().RPC ("HieroglyphPuzzleSolved", PhotonTargets.All);
			} 
			else 
			{
				GetComponent<PhotonView> ().RPC ("HieroglyphPuzzleFailed", PhotonTargets.All);
			}
		}
	}

	[PunRPC]
	private void HieroglyphPuzzleSolved()
	{
		OnPuzzleSolved ();
	}

	[PunRPC]
	private void HieroglyphPuzzleFailed()
	{
		OnPuzzleFail ();
	}

	/// <summary>
	/// Triggers the event to reset the slabs
	/// </summary>
	protected override void OnPuzzleFail ()
	{
		// Clears the model before the slabs and slots reset, so stale entries cannot count toward
		// the next check.
		currentSolution.ResetSlots ();
		EventManager.TriggerEvent (HieroglyphEventTypes.RESET_HIEROGLYPH_SLABS);
		EventManager.TriggerEvent ("PUZZLE_EVENT_PLAYER_FAILS", new object[]{ PuzzleTypes.HIEROGLYPH });
		// One failure anywhere loses the perfect-play achievement for this run.
		perfectPlay = false;
	}

	/// <summary>
	/// Triggers all the events to Stop the clock from looping, open the doors
	/// and all other needed behaviour if the player solves the puzzle
	/// </summary>
	protected override void OnPuzzleSolved ()
	{
		puzzleFinished = true;
		puzzleStarted = false;
		EventManager.TriggerEvent ("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", new object[]{ PuzzleTypes.HIEROGLYPH });
		EventManager.TriggerEvent ("HIEROGLYPH_PUZZLE_STOP_CLUSTER_LIGHT_OUT");
		// The door unlock waits 1 second after the solve events.
		Invoke ("OpenDoorsOnPuzzleSolved", 1.0f);
		// Every client runs this through HieroglyphPuzzleSolved and checks its own player's role.
		HieroglyphAchievemtsUnlocked ();
	}

	[PunRPC]
	private void HieroglyphAchievemtsUnlocked()
	{
		// Role 0 gets the roam achievement; any other role gets the study one.
		if (pModel.GetUserRole () == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE) 
		{
			EventManager.TriggerEvent ("ACHIEVEMENT_UNLOCKED", new object[] {"PAINTING_PUZZLE_ROAM" });
		} 
		else 
		{
			EventManager.TriggerEvent ("ACHIEVEMENT_UNLOCKED", new object[] {"PAINTING_PUZZLE_STUDY" });
		}
		if (perfectPlay) 
		{
			EventManager.TriggerEvent ("ACHIEVEMENT_UNLOCKED", new object[] {"PERFECT_PLAY_PAINTING_PUZZLE" });
		}
		EventManager.TriggerEvent ("PUZZLE_EVENT_PUZZLE_PERFECT_PLAY_STATUS", new object[]{perfectPlay, false});
	}

	/// <summary>
	/// If the player steps on the start puzzle slab. Send the current solution to the client.
	/// Set the client and time for the game over
	/// </summary>
	/// <param name="playerThatTriggeredIt"></param>
	protected override void StartPuzzle (GameObject playerThatTriggeredIt)
	{
		if (PhotonNetwork.isMasterClient) 
		{
			// The master broadcasts so both clients start their timers together.
			GetComponent<PhotonView> ().RPC("SendChosenSolutionRPCHieroglyph", PhotonTargets.All);
		}
		GameOverModel gameModel = ModelManager.instance.GetModel ("GameOverState") as GameOverModel;
		// Saved now so the cause is stored if time runs out.
		gameModel.SetCauseOfDeath ("Darkness took over");
		ModelManager.instance.SaveData ();
	}

	[PunRPC]
	private void SendChosenSolutionRPCHieroglyph()
	{
		// The payload order (seconds, type) must match listeners such as HieroglyphKnockingOnDoor,
		// which read index 1 as the type.
		EventManager.TriggerEvent ("gotStartGameOverTimer", new object[] {puzzleTimeInSeconds, puzzleType });
		EventManager.TriggerEvent (HieroglyphEventTypes.START_TIMER_FOR_CLUSTER);
		OneShotAudioManager.instance.PlaySound (SoundEffectTypes.instance.DOOR_SLAM_SOUND, transform.position);
	}

	/// <summary>
	/// Sets the received solution and lets the master client know this client has it
	/// </summary>
	/// <param name="solutionIndex"></param>
	[PunRPC]
	private void SendSolutionRPC(int solutionIndex)
	{
		// A resend replaces currentSolution with a fresh lookup, dropping nothing already placed
		// since it is the same instance.
		currentSolution = solutions [solutionIndex];
		EventManager.TriggerEvent (HieroglyphEventTypes.SET_HIEROGLYPH_SOLUTION, new object[] { currentSolution });
		if (!PhotonNetwork.isMasterClient) 
		{
			// Only the non-master confirms, which stops the master's repeating send.
			GetComponent<PhotonView> ().RPC ("ClientHasSolution", PhotonTargets.MasterClient);
		}
	}

	[PunRPC]
	public void ClientHasSolution()
	{
		CancelInvoke ("SendSolutionToClient");
	}
}
