/*
 * Keeps the two players' role labels in sync in a Photon room, with the master client holding the
 * authoritative role in masterRole. The master applies its role locally and sends it as a buffered
 * RPC, so a player who joins later still receives it. SwitchRole on the receiving side stores the
 * opposite role. Non-masters only see the change button disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRoleController : Photon.PunBehaviour
{
	public Text playerOneText;
	public Text playerTwoText;
	public Button roleChangeButton;
	private PlayerInfoModel playerModel;
	/// <summary>
	/// The master's role as the enum's int value; while unset it is 0.
	/// </summary>
	private int masterRole;

	private void OnEnable()
	{
		playerModel = ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel;
        // Runs on enable and again on each join, so a newcomer gets the current role.
        UpdateRoleSelector();
	}

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        base.OnPhotonPlayerConnected(newPlayer);
        UpdateRoleSelector();
    }

	private void UpdateRoleSelector()
	{
		if(PhotonNetwork.isMasterClient)
		{
			roleChangeButton.interactable = true;
			playerModel.SetUserRole(masterRole);

			if (masterRole == (int) SpawnPointView.PLAYER_ROLE.ROLE_ONE)
            { //Role1
                playerOneText.text = "Explorer";
                playerTwoText.text = "Librarian";
            }
            else if (masterRole == (int)SpawnPointView.PLAYER_ROLE.ROLE_TWO)
            { //Role2
			playerOneText.text = "Librarian";
			playerTwoText.text = "Explorer";
			}

			// Buffered so the call is replayed to players who join afterwards.
			photonView.RPC("SwitchRole", PhotonTargets.OthersBuffered, masterRole);
		}
		else
		{
			roleChangeButton.interactable = false;
		}
	}

	public void OnRoleChanged()
	{
		if(PhotonNetwork.isMasterClient)
		{
			// Flips the role: ROLE_ONE becomes ROLE_TWO, and any other value becomes ROLE_ONE.
			masterRole = (masterRole == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE) ? (int)SpawnPointView.PLAYER_ROLE.ROLE_TWO : (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE;
			playerModel.SetUserRole(masterRole);
			photonView.RPC("SwitchRole", PhotonTargets.OthersBuffered, masterRole);

			if (masterRole == (int) SpawnPointView.PLAYER_ROLE.ROLE_ONE)
            { //Role1
                playerOneText.text = "Explorer";
                playerTwoText.text = "Librarian";
            }
            else if (masterRole == (int)SpawnPointView.PLAYER_ROLE.ROLE_TWO)
            { //Role2
			playerOneText.text = "Librarian";
			playerTwoText.text = "Explorer";
			}
		}
	}

	[PunRPC]
	public void SwitchRole(int role)
	{
		// The argument is the master's role; this client stores the opposite one and swaps the
		// labels to match. Values other than the two roles change nothing.
		if (role == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE)
        {
            playerModel.SetUserRole((int)SpawnPointView.PLAYER_ROLE.ROLE_TWO);
            playerOneText.text = "Librarian";
            playerTwoText.text = "Explorer";
        }
        else if (role == (int)SpawnPointView.PLAYER_ROLE.ROLE_TWO)
        {
            playerModel.SetUserRole((int)SpawnPointView.PLAYER_ROLE.ROLE_ONE);
            playerOneText.text = "Explorer";
            playerTwoText.text = "Librarian";
        }
	}
}
