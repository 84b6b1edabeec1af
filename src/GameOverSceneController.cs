/*
 * Drives the game-over screen and defines the serializable outro data. On Start it reads the
 * shared GameOverState model, shows one of three panels by win state and escape count, and focuses
 * a button for gamepad navigation. A gamepad-enabled event refocuses the same button. ExitToMenu
 * resets the model, leaves voice and the room, and loads the main menu.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class GameOverSceneController : MonoBehaviour
{
    /// <summary>
    /// Unity serializes enum fields by their numeric value, so changing these numbers changes what
    /// stored outroType values mean.
    /// </summary>
    public enum OUTRO_TYPE {
        ONE_PLAYER_ESCAPE = 0,
        TWO_PLAYER_ESCAPE = 1000
    }

    public GameObject restartFromCheckpointPanel;
    public GameObject onePlayerEscapedPanel;
    public GameObject twoPlayerEscapedPanel;

    public GameObject quitButton;
    public GameObject restartFromCheckpointButton;

    private GameOverModel gameModel;
    private EventSystem eventSystem;

    void Start()
    {
        eventSystem = FindObjectOfType<EventSystem>();
        gameModel = ModelManager.instance.GetModel("GameOverState") as GameOverModel;
        // The handler reads eventSystem and gameModel, which are both assigned just above, before
        // listening begins.
        EventManager.StartListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);

        CheckWinState();
    }

    void OnDestroy()
    {
        EventManager.StopListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    private void OnGamepadEnabled(object[] arg0)
    {
        if (gameModel.PlayerWonGame())
        {
            eventSystem.SetSelectedGameObject(quitButton);
        }
        else
        {
            eventSystem.SetSelectedGameObject(restartFromCheckpointButton);
        }
    }

    private void CheckWinState()
    {
        if (gameModel.PlayerWonGame())
        {
            eventSystem.SetSelectedGameObject(quitButton);

            // More than one escaped player selects the two-player panel; zero or one selects the
            // one-player panel.
            if (gameModel.GetAmountOfPlayersEscaped() > 1)
            {
                twoPlayerEscapedPanel.SetActive(true);
            }
            else
            {
                onePlayerEscapedPanel.SetActive(true);
            }
        }
        else
        {
            restartFromCheckpointPanel.SetActive(true);
            eventSystem.SetSelectedGameObject(restartFromCheckpointButton);
        }
    }

    public void ExitToMenu()
    {
        gameModel.Reset();
        PhotonVoiceNetwork.Disconnect();
        PhotonNetwork.LeaveRoom();
        LoadingController.LoadScene(LoadingController.Scenes.MAIN_MENU);
    }

    
}

/// <summary>
/// One outro's text sequence, tagged with the escape type it belongs to; name is only a label and
/// is not read here.
/// </summary>
[System.Serializable]
public class OutroLinesModel {

    public GameOverSceneController.OUTRO_TYPE outroType;
    public OutroTextDelayModel[] lines;
    public string name = "What Outro is this?";
}

/// <summary>
/// One outro line and its two waits in seconds, consumed in order by the ending sequence.
/// </summary>
[System.Serializable]
public class OutroTextDelayModel
{
    
    public string line;
    public float delayFadeOut;
    public float delayFadeIn;
}
