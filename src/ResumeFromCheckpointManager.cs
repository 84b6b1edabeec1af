/*
 * Offers a start-or-resume checkpoint dropdown in a Photon room, editable only by the master
 * client, and mirrors the master's choice to the other client. The chosen index plus one is stored
 * in GameOverModel as the checkpoint to start from. masterClientCheckpoint remembers the last
 * index picked or received, so a rebuild on join restores the same selection. Picks go out as
 * buffered RPCs so that late joiners replay them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResumeFromCheckpointManager : Photon.PunBehaviour
{
	public Dropdown checkPointSelector;
	private ProgressionModel progressModel;
    private GameOverModel gameOverModel;
	private int masterClientCheckpoint;

	private void OnEnable()
	{
		progressModel = ModelManager.instance.GetModel("ProgressionModel") as ProgressionModel;
		gameOverModel = ModelManager.instance.GetModel("GameOverState") as GameOverModel;
		// Starts at checkpoint 1 until a selection is made.
		gameOverModel.SetlastReachedCheckpoint(1);
		SetupCheckpointDropdown();
    }

    #region callbacks

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        base.OnPhotonPlayerConnected(newPlayer);
        // A join rebuilds the list and reapplies the remembered selection.
        SetupCheckpointDropdown();
    }

	public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
        base.OnPhotonPlayerDisconnected(otherPlayer);
		// Re-evaluated after a departure, since the remaining player may now be master.
		if (PhotonNetwork.isMasterClient)
		{
			checkPointSelector.interactable = true;
		}
		else
		{
			checkPointSelector.interactable = false;
		}
	}
    #endregion

    private void SetupCheckpointDropdown()
    {
		if (!PhotonNetwork.isMasterClient)
		{
			checkPointSelector.interactable = false;
		}
		else
		{
			checkPointSelector.interactable = true;
		}
        checkPointSelector.options.Clear();
        checkPointSelector.options.Add(new Dropdown.OptionData() { text = "Play From Start" });

        // Saved progression decides the master's options; a non-master always gets all three
        // entries so any index the master sends fits.
        if (progressModel.GetCheckpoint() == ProgressionModel.ECHECKPOINTS.CHESS && PhotonNetwork.isMasterClient)
        {
            checkPointSelector.options.Add(new Dropdown.OptionData() { text = "Resume at Chess" });
        }

        if (progressModel.GetCheckpoint() == ProgressionModel.ECHECKPOINTS.SPIKE || (!PhotonNetwork.isMasterClient))
        {
            checkPointSelector.options.Add(new Dropdown.OptionData() { text = "Resume at Chess" });
            checkPointSelector.options.Add(new Dropdown.OptionData() { text = "Resume at Spike" });
        }

        // Clearing listeners first keeps repeated rebuilds from stacking handlers.
        checkPointSelector.onValueChanged.RemoveAllListeners();
        checkPointSelector.onValueChanged.AddListener(delegate (int i)
        {
			// Index 0, "Play From Start", stores checkpoint 1; each later entry adds one.
			gameOverModel.SetlastReachedCheckpoint(checkPointSelector.value + 1);
			if (PhotonNetwork.isMasterClient)
			{
                masterClientCheckpoint = checkPointSelector.value;
				// Buffered so a player joining later also receives the last pick.
				photonView.RPC("SetCheckPoint", PhotonTargets.OthersBuffered, checkPointSelector.value);
			}
        });

        checkPointSelector.RefreshShownValue();
		// With the listener already attached, this also reapplies the checkpoint when the value
		// changes.
		checkPointSelector.value = masterClientCheckpoint;
    }

    [PunRPC]
    public void SetCheckPoint(int checkPoint)
    {
		// Remembered so a later rebuild shows the master's pick.
		masterClientCheckpoint = checkPoint;
		checkPointSelector.value = checkPoint;
        checkPointSelector.RefreshShownValue();
        gameOverModel.SetlastReachedCheckpoint(checkPoint + 1);
    }
}
