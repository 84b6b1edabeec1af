/*
 * Runs the retry vote on the game-over panel. On enable it focuses the retry button and shows the
 * cause of death. A player's first click sends an RPC to all clients. Each client counts the
 * votes, and on the second vote it disconnects voice and reloads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(PhotonView))]
public class RetryFromCheckpointView : MonoBehaviour {

	public GameObject retryButton;

	public Text retryText;
    public Text causeOfDeathText;

    private EventSystem eventSystem;

    private GameOverModel gameModel;

    private int retryAmount;


    bool hasVoted;



    void OnEnable()
    {
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        gameModel = ModelManager.instance.GetModel("GameOverState") as GameOverModel;
        eventSystem.SetSelectedGameObject(retryButton);

        causeOfDeathText.text = gameModel.GetCauseOfDeath();
    }

    public void ResumeFromCheckpoint()
    {
        // hasVoted limits each local player to one vote, while every client keeps its own count of
        // the votes.
        if (!hasVoted)
        {
            hasVoted = true;
            GetComponent<PhotonView>().RPC("UpdateRetryFromCheckpoint", PhotonTargets.All);
        }
    }

    [PunRPC]
    void UpdateRetryFromCheckpoint()
    {
        retryAmount++;
        retryText.text = "Retry from Checkpoint (" + retryAmount + "/2)";
        if (retryAmount == 2)
        {
            PhotonVoiceNetwork.Disconnect();
            LoadingController.LoadScene(LoadingController.Scenes.GAME_SCENE);
        }
    }
}
