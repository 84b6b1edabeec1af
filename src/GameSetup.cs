/*
 * Runs the pre-game setup screen of a two-player Photon room, where the master client picks roles
 * and a starting checkpoint and the other client mirrors them through RPCs. OnEnable fetches the
 * shared models from ModelManager, resets the checkpoint to 1, locks the controls for non-masters
 * and builds the checkpoint dropdown. When a player joins, the master resends its current role and
 * checkpoint so the newcomer catches up. Role and checkpoint picks are written into
 * PlayerInfoModel and GameOverModel.
 */
using UnityEngine;
using UnityEngine.UI;
using Fabric;

public class GameSetup : Photon.PunBehaviour {

	public Text playerOneRole;
	public Text playerTwoRole;
	public Button roleSelectButton;
	public Dropdown checkPointSelectButton;

	private PlayerInfoModel playerModel;
    private ProgressionModel progressModel;
    private GameOverModel gameOverModel;
	private SpawnPointView.PLAYER_ROLE playerRole;
	/// <summary>
	/// The dropdown index last picked by the master, resent to joiners by SendCheckpointToClient.
	/// </summary>
	private int chosenCheckpoint;

	private void OnEnable () {
		playerModel = ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel;
        progressModel = ModelManager.instance.GetModel("ProgressionModel") as ProgressionModel;
		gameOverModel = ModelManager.instance.GetModel("GameOverState") as GameOverModel;
		// Defaults to checkpoint 1, which is dropdown index 0 plus one, before the dropdown is
		// built.
		gameOverModel.SetlastReachedCheckpoint(1);
		SetupComponents ();
        SetupCheckpointDropdown();
    }

	private void SetupComponents() {
        // Only the master may change settings; this is re-run on connect and disconnect so the
        // controls follow whoever is master now.
        checkPointSelectButton.interactable = PhotonNetwork.isMasterClient;
        roleSelectButton.interactable = PhotonNetwork.isMasterClient;
	}

    void SendRoleToJoiner()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // Sends the master's own role; the receiver's SwitchRoles takes the opposite one.
            photonView.RPC("SwitchRoles", PhotonTargets.Others, (int)playerRole);
        }
    }

    public void OnRoleChanged()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // Toggles the role: ROLE_ONE becomes ROLE_TWO, and anything else becomes ROLE_ONE.
            playerRole = playerRole == SpawnPointView.PLAYER_ROLE.ROLE_ONE ? SpawnPointView.PLAYER_ROLE.ROLE_TWO : SpawnPointView.PLAYER_ROLE.ROLE_ONE;
            playerModel.SetUserRole((int)playerRole);
            photonView.RPC("SwitchRoles", PhotonTargets.Others, (int)playerRole);

			if (playerRole == SpawnPointView.PLAYER_ROLE.ROLE_ONE) { //Role1
				playerOneRole.text = "Explorer";
				playerTwoRole.text = "Librarian";
			} else if (playerRole ==SpawnPointView.PLAYER_ROLE.ROLE_TWO) {//Role2
				playerOneRole.text = "Librarian";
				playerTwoRole.text = "Explorer";
			}
        }
    }

    [PunRPC]
    private void SwitchRoles(int role)
    {
        // The received value is the sender's role, so this client stores the other one and shows
        // the labels flipped: a master on ROLE_ONE makes this client ROLE_TWO. Values other than
        // the two roles are ignored.
        if (role == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE)
        {
			playerRole = SpawnPointView.PLAYER_ROLE.ROLE_TWO;
            playerModel.SetUserRole((int)playerRole);
			playerOneRole.text = "Librarian";
			playerTwoRole.text = "Explorer";
        } 
        else if (role == (int)SpawnPointView.PLAYER_ROLE.ROLE_TWO)
        {
			playerRole = SpawnPointView.PLAYER_ROLE.ROLE_ONE;
            playerModel.SetUserRole((int)playerRole);
			playerOneRole.text = "Explorer";
			playerTwoRole.text = "Librarian";
        }
    }

	void SendCheckpointToClient() {
		if (PhotonNetwork.isMasterClient) {
				photonView.RPC("SetCheckPoint", PhotonTargets.Others, chosenCheckpoint);
		}
	}

    private void SetupCheckpointDropdown()
    {
		// Rebuilt from scratch each time so entries never pile up.
		checkPointSelectButton.options.Clear();
		checkPointSelectButton.options.Add(new Dropdown.OptionData() { text = "Play From Start" });

        // The option list depends on saved progression on the master, while a non-master always
        // gets three entries, so any index the master can send has an entry to land on.
        if (progressModel.GetCheckpoint() == ProgressionModel.ECHECKPOINTS.CHESS && PhotonNetwork.isMasterClient)
        {
			checkPointSelectButton.options.Add(new Dropdown.OptionData() { text = "Resume at Chess" });
        }

        if (progressModel.GetCheckpoint() == ProgressionModel.ECHECKPOINTS.SPIKE || (!PhotonNetwork.isMasterClient))
        {
			checkPointSelectButton.options.Add(new Dropdown.OptionData() { text = "Resume at Chess" });
			checkPointSelectButton.options.Add(new Dropdown.OptionData() { text = "Resume at Spike" });
        }

		// Clearing listeners first keeps a rebuild from registering the handler twice.
		checkPointSelectButton.onValueChanged.RemoveAllListeners();
		checkPointSelectButton.onValueChanged.AddListener(delegate (int i )
		{
			// Maps dropdown index to checkpoint number by adding one: index 0, "Play From Start",
			// stores checkpoint 1.
			gameOverModel.SetlastReachedCheckpoint(checkPointSelectButton.value + 1);
			if (PhotonNetwork.isMasterClient) {
				// Only the master broadcasts; on a client the handler also runs when SetCheckPoint
				// changes the value, but there it only updates the local model.
				photonView.RPC("SetCheckPoint", PhotonTargets.Others, checkPointSelectButton.value);
				chosenCheckpoint = checkPointSelectButton.value;
			}
		});

		checkPointSelectButton.RefreshShownValue();
		// Because the listener is already attached, this also stores checkpoint 1 if the value
		// actually changes.
		checkPointSelectButton.value = 0;
    }

    [PunRPC]
    void SetCheckPoint(int checkpoint)
    {
		checkPointSelectButton.value = checkpoint;
		checkPointSelectButton.RefreshShownValue();
		// Same index-plus-one mapping as the dropdown listener.
		gameOverModel.SetlastReachedCheckpoint(checkpoint +1);
    }


    #region callbacks
	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		base.OnPhotonPlayerConnected(newPlayer);
		// Brings a joining player up to date with the master's role and checkpoint.
		SetupComponents();
        SendRoleToJoiner();
        SendCheckpointToClient ();
    }

	public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
        base.OnPhotonPlayerDisconnected(otherPlayer);
		SetupComponents();
	}
    #endregion
}
