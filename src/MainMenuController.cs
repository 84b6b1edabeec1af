/*
 * Controls the main menu. On start, a connection panel is shown if Photon is not yet connected to
 * the master server. Each physics step, an indicator is shown or hidden from the internet check.
 * Starting a game loads the lobby scene only when both the lobby and internet checks pass.
 * Otherwise the connection panel opens. Gamepad focus goes to the panel's close button while that
 * panel is visible, and to the start button otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenuController : MonoBehaviour
{
    public EventSystem eventSystem;

    [Space(5)]
    public GameObject startGameButton;
    public GameObject closeConnectionPanelButton;

    [Space(5)]
    public GameObject internetConnectionIndicator;
    public GameObject establishingConnectionPanel;

    private bool photonConnected = false;

    private void Start()
    {
        // Only the initial state is read here. Later changes to the master connection do not hide
        // this panel by themselves.
        photonConnected = PhotonConnectionTracker.instance.ConnectedToMaster();
        establishingConnectionPanel.SetActive(!photonConnected);

        EventManager.StartListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    private void OnDestroy()
    {
        EventManager.StopListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    private void OnGamepadEnabled(object[] arg0)
    {
        if (establishingConnectionPanel.activeInHierarchy)
        {
            eventSystem.SetSelectedGameObject(closeConnectionPanelButton);
        }
        else
        {
            eventSystem.SetSelectedGameObject(startGameButton);
        }
    }

    private void FixedUpdate()
    {
        // Runs at the fixed timestep, so the indicator follows the internet check several times
        // per second.
        photonConnected = PhotonConnectionTracker.instance.ConnectedToInternet();
        internetConnectionIndicator.SetActive(!photonConnected);
    }

    public void StartGame()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        CheckForConnection();
    }

    public void Options()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        LoadingController.LoadScene(LoadingController.Scenes.OPTIONS_SCENE);
    }

    public void Quit()
    {
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        Application.Quit();
    }

    private void CheckForConnection()
    {
        // Both checks must pass. A lobby connection without internet still opens the connection
        // panel.
        if (PhotonConnectionTracker.instance.ConnectedToLobby() && PhotonConnectionTracker.instance.ConnectedToInternet())
        {
            LoadingController.LoadScene(LoadingController.Scenes.LOBBY_SCENE);
        }
        else
        {
            photonConnected = false;
            establishingConnectionPanel.SetActive(true);
            // Focus is moved after the panel is activated, because UpdateButtonFocus checks
            // activeInHierarchy.
            UpdateButtonFocus();
        }
    }

    private void UpdateButtonFocus()
    {
        if (establishingConnectionPanel.activeInHierarchy)
        {
            eventSystem.SetSelectedGameObject(closeConnectionPanelButton);
        }
        else
        {
            eventSystem.SetSelectedGameObject(startGameButton);
        }
    }

    public void OpenStorePage()
    {
        Application.OpenURL("http://store.steampowered.com/app/677160/We_Were_Here_Too/");
    }
}
