/*
 * Runs a lights-based barometer minigame driven entirely by EventManager events. An interaction
 * event toggles the player into or out of a fixed camera view with movement locked. A skill-shot
 * success lights the next unlit generator light in array order, and a failure turns off the
 * highest lit one. When a success leaves every light lit, it raises the interaction event again,
 * which reaches this object's ToggleMiniGame and closes the view, and then announces completion.
 * minigameIsActive is the only state the toggle keeps, and every interaction event flips it.
 */
using UnityEngine;

public class BarometerController : MonoBehaviour
{
    public GameObject[] generatorLights;
    public GameObject cameraLockPosition;
    public GameObject cameraLockPositionVR;

    private bool minigameIsActive = false;
    private bool puzzleCompleted = false;

    void Start ()
    {
        EventManager.StartListening("CHESS_PUZZLE_GENERATOR_BAROMETER_INTERACTED", ToggleMiniGame);
        EventManager.StartListening("CHESS_PUZZLE_GENERATOR_BAROMETER_SKILLSHOT_SUCCESS", OnSkillShotSuccess);
        EventManager.StartListening("CHESS_PUZZLE_GENERATOR_BAROMETER_SKILLSHOT_FAILED", OnSkillShotFailed);
    }

    private void OnDestroy()
    {
        EventManager.StopListening("CHESS_PUZZLE_GENERATOR_BAROMETER_INTERACTED", ToggleMiniGame);
        EventManager.StopListening("CHESS_PUZZLE_GENERATOR_BAROMETER_SKILLSHOT_SUCCESS", OnSkillShotSuccess);
        EventManager.StopListening("CHESS_PUZZLE_GENERATOR_BAROMETER_SKILLSHOT_FAILED", OnSkillShotFailed);
    }

    void SetPuzzleCompleted(bool completed)
    {
        puzzleCompleted = completed;
    }

    void OnSkillShotFailed(object[] arg0)
    {
        DisableLastGeneratorLight();
    }

    void OnSkillShotSuccess(object[] arg0)
    {
        ActivateNextGeneratorLight();
        if (AllLightsAreActive())
        {
            // This event reaches this object's own ToggleMiniGame, which, with the minigame open,
            // flips minigameIsActive back to false and restores camera and movement before
            // completion is announced. With three lights, the success that lights index 2 takes
            // this branch.
            EventManager.TriggerEvent("CHESS_PUZZLE_GENERATOR_BAROMETER_INTERACTED");
            EventManager.TriggerEvent("CHESS_PUZZLE_GENERATOR_BAROMETER_COMPLETED");
        }
    }

    /// <summary>
    /// Reads activeInHierarchy, so a light under an inactive parent counts as unlit even after
    /// SetActive(true). An empty array returns true.
    /// </summary>
    bool AllLightsAreActive()
    {
        for (int i = 0; i < generatorLights.Length; ++i)
        {
            if (!generatorLights[i].activeInHierarchy)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Scans from the end so the most recently lit light goes out first: with lights 0 and 1 lit, a
    /// failure turns off 1. With none lit, nothing changes and no fail sound plays.
    /// </summary>
    void DisableLastGeneratorLight()
    {
        for (int i = generatorLights.Length-1; i >= 0; --i )
        {
            if (generatorLights[i].activeInHierarchy)
            {
                 OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.GENERATOR_BAROMETER_FAIL, transform.position);
                generatorLights[i].SetActive(false);
                break;
            }
        }
    }

    void ActivateNextGeneratorLight()
    {
        for (int i = 0; i < generatorLights.Length; ++i)
        {
            if (!generatorLights[i].activeInHierarchy)
            {
                PlayBarometerLightActivatedSound(i);
                generatorLights[i].SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Only indexes 0, 1 and 2 have a sound; a fourth or later light turns on silently.
    /// </summary>
    void PlayBarometerLightActivatedSound(int lightIndex)
    {
        switch(lightIndex)
        {
            case 0:
                OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.GENERATOR_BAROMETER_SUCCESS_FIRST, transform.position);
                break;
            case 1:
                OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.GENERATOR_BAROMETER_SUCCESS_SECOND, transform.position);
                break;
            case 2:
                OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.GENERATOR_BAROMETER_SUCCESS_THIRD, transform.position);
                break;
        }
    }

    void ToggleMiniGame(object[] args)
    {
        minigameIsActive = !minigameIsActive;
        if (minigameIsActive)
        {
            EventManager.TriggerEvent("playerTransitionCameraToPosition", cameraLockPosition.transform.position, cameraLockPosition.transform.rotation);
            EventManager.TriggerEvent("CHESS_PUZZLE_GENERATOR_BAROMETER_TOGGLE", true);
            EventManager.TriggerEvent("playerTogglePlayerMovement", false);
            EventManager.TriggerEvent("optionsIsPlayerMinigame", true);
        }
        else
        {
            EventManager.TriggerEvent("CHESS_PUZZLE_GENERATOR_BAROMETER_TOGGLE", false);
            EventManager.TriggerEvent("playerTransitionCameraBackToPlayer");
            EventManager.TriggerEvent("playerTogglePlayerMovement", true);
            EventManager.TriggerEvent("optionsIsPlayerMinigame", false);
        }
    }
}
