/*
 * Runs the options menu: opening and closing the audio, graphics and leave-game panels, keeping
 * gamepad focus on a sensible button, and showing a frame-time counter. Awake decides once, from
 * changeEscInScenes, whether the menu is in game or in the main menu, which sets the exit button's
 * label, the in-game-only controls and what ReturnToMainMenu does. currentPanel tracks the open
 * sub-panel, and ClosePanel saves all model data and sends the options model to input listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OptionController : MonoBehaviour {

    public enum GAME_STATE {IN_GAME, IN_MENU};

    [Header("Menu Panels")]
    public GameObject audioOptionsPanel;
    public GameObject graphicsOptionsPanel;
    public GameObject leaveGamePanel;

    [Header("Back Buttons")]
    public GameObject audioOptionsBackButton;
    public GameObject graphicsOptionsBackButton;
    public GameObject leaveGameBackButton;
    public GameObject exitMenuButton;

    [Header("Ingame Features")]
    public GameObject leaveGameButton;
    public Text fpsCounter;
    public GameObject optimiseSettings;
    public LoadingController.Scenes[] changeEscInScenes;

    private GameObject currentPanel;
    private EventSystem eventSystem;
    private float deltaTime = 0f;
    /// <summary>
    /// Set in SetupMenu and read by ReturnToMainMenu.
    /// </summary>
    private GAME_STATE gameState;


    private void Start() {

        EventManager.StartListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    private void OnDestroy() {

        EventManager.StopListening("MENU_INPUT_TYPE_ON_GAMEPAD_ENABLED", OnGamepadEnabled);
    }

    /// <summary>
    /// Restores focus when input switches to a gamepad; with the audio or graphics panel open
    /// nothing is reselected.
    /// </summary>
    private void OnGamepadEnabled(object[] arg0) {

        if(currentPanel == null) {
            eventSystem.SetSelectedGameObject(exitMenuButton);
        } else if(currentPanel == leaveGamePanel) {
            eventSystem.SetSelectedGameObject(leaveGameBackButton);
        }
    }

    /// <summary>
    /// OnEnable relies on eventSystem, which is found here; Unity runs Awake before the first
    /// OnEnable.
    /// </summary>
    void Awake() {

        audioOptionsPanel.SetActive(false);
        graphicsOptionsPanel.SetActive(false);

        SetupMenu();

        eventSystem = FindObjectOfType<EventSystem>();
        eventSystem.SetSelectedGameObject(exitMenuButton);
    }

    private void OnEnable() {

        eventSystem.SetSelectedGameObject(exitMenuButton);
    }

    private void Update() {
		
        // The same 10% moving average as the quality test, so the counter does not jitter from
        // frame to frame.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    private void FixedUpdate() {
		
        float ms = deltaTime*1000.0f;
        float fps = 1.0f/ deltaTime;
        // A smoothed 0.0166 s frame shows "16.6 ms (60 fps)"; the text is updated even while the
        // counter component is disabled.
        fpsCounter.text = string.Format("{0:0.0} ms ({1:0.} fps)", ms, fps);
    }

    private void SetupMenu() {
		
        bool isChanging = false;

        // A match with the active scene's build index marks the menu as in game.
        foreach(LoadingController.Scenes scene in changeEscInScenes) {
			
            if (SceneManagerHelper.ActiveSceneBuildIndex == (int) scene) {
                isChanging = true;
            }
        }

        if (isChanging) {
			
            gameState = GAME_STATE.IN_GAME;

            exitMenuButton.GetComponentInChildren<Text> ().text = "Return to Game";

            leaveGameButton.SetActive (true);
            optimiseSettings.SetActive (true);

            fpsCounter.enabled = true;

        } else {
			
            gameState = GAME_STATE.IN_MENU;

            exitMenuButton.GetComponentInChildren<Text> ().text = "Return to Menu";

            leaveGameButton.SetActive (false);
            optimiseSettings.SetActive (false);

            fpsCounter.enabled = false;
        }
    }

    public void AudioOptions() {
        audioOptionsPanel.SetActive(true);
        currentPanel = audioOptionsPanel;
        eventSystem.SetSelectedGameObject(audioOptionsBackButton);
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
    }

    public void GraphicsOptions() {
        graphicsOptionsPanel.SetActive(true);
        currentPanel = graphicsOptionsPanel;
        eventSystem.SetSelectedGameObject(graphicsOptionsBackButton);
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
    }

    public void LeaveGame() {
        leaveGamePanel.SetActive(true);
        currentPanel = leaveGamePanel;
        eventSystem.SetSelectedGameObject(leaveGameBackButton);
        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
    }

    public void ClosePanel() {

        // Expects a sub-panel to be open, as set by AudioOptions, GraphicsOptions or LeaveGame.
        currentPanel.SetActive(false);
        eventSystem.SetSelectedGameObject(exitMenuButton);
        currentPanel = null;

        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");

        // Saving on every close keeps changes made in any panel, and listeners get the options
        // model so they can reapply input settings.
        ModelManager.instance.SaveData();
        EventManager.TriggerEvent(OptionEventTypes.UPDATE_INPUT_PROPERTIES, ModelManager.instance.GetModel("OptionsModel") as OptionsModel);
    }

    public void ReturnToMainMenu() {

        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        ModelManager.instance.SaveData();

        // In game this only hides the menu and announces INGAME_MENU_CLOSED; in the main menu it
        // loads the MAIN_MENU scene.
        if(gameState == GAME_STATE.IN_GAME) {
            if (gameObject.activeInHierarchy) {
                EventManager.TriggerEvent(OptionEventTypes.INGAME_MENU_CLOSED);
                gameObject.SetActive(false);

            }

        } else {
            LoadingController.LoadScene(LoadingController.Scenes.MAIN_MENU);
        }
    }

    public void ExitGame() {

        MenuSoundManager.PlayMenuSoundFX("menuButtonClicked");
        EventManager.TriggerEvent("gameExitGame");
    }
}
