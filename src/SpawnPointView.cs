/*
 * Checkpoint trigger for one player role. When an object tagged Player enters and this checkpoint
 * is higher than the game-over model's last reached one, the trigger records the new checkpoint
 * there. It shows a notification for every checkpoint except ONE. It raises the progression
 * model's checkpoint if this one is higher, and then calls ModelManager.SaveData.
 */
using UnityEngine;

[System.Serializable]
public class SpawnPointView : MonoBehaviour
{
    public enum CHECKPOINTS
    {
        ONE = 1,
        TWO = 2,
        THREE = 3,
        FOUR = 4,
        FIVE = 5,
        SIX = 6,
        SEVEN = 7,
        EIGHT = 8,
    }

    public enum PLAYER_ROLE
    {
        ROLE_ONE,
        ROLE_TWO
    }
    
    public PLAYER_ROLE playerRole;
    public CHECKPOINTS checkpoint;
    public DynamicMeshArea[] enabledMeshAreas;

    private ProgressionModel progressModel;
    private GameOverModel gameOverModel;
    #region Unity Functions
    void Start()
    {
        progressModel = ModelManager.instance.GetModel("ProgressionModel") as ProgressionModel;
        gameOverModel = ModelManager.instance.GetModel("GameOverState") as GameOverModel;
    }

    //if player triggers the spawn point, update save data
    void OnTriggerEnter(Collider col)
    {
        //TRIGGER BY PLAYER
        if (col.tag == "Player" && gameOverModel.GetLastReachedCheckpoint() < (int)checkpoint)
        {
            gameOverModel.SetlastReachedCheckpoint((int)checkpoint);
            if (checkpoint != CHECKPOINTS.ONE)
            {
                EventManager.TriggerEvent(NotificationEventTypes.DISPLAY_TEXT, "Checkpoint Reached");
            }
            
            
            Debug.Log("[SpawnPoint]: Checkpoint " + checkpoint + " reached");   

            //if player hasn't already been here, set this as progress checkpoint
            if ((int)checkpoint > progressModel.GetCheckpoint())
            {
                progressModel.SetCheckpoint((int)checkpoint);
            }
            else if ((int)checkpoint < progressModel.GetCheckpoint())
            {
                Debug.Log("[SpawnPoint]: Checkpoint already unlocked");
            }
            else
            {
                Debug.Log("[SpawnPoint]: Error saving new checkpoint");
            }

            ModelManager.instance.SaveData();
        }
    }
    #endregion
}
