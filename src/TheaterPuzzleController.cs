/*
 * Runs the theater puzzle as scenes checked in order. Starting raises the first scene and
 * activates the puppet. Each play-button press, while the puzzle is started and not finished,
 * checks the current scene model: a correct scene plays its clip and moves on, and a wrong one
 * raises a failure and clears perfectPlay. After the last scene it plays a closing line, and it
 * opens the trap doors and unlocks achievements on every client by RPC. Scene clips and the intro
 * dim the puzzle audio for the length of the clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TheaterPuzzleController : BasePuzzleController
{
    public TheaterSceneSolutionBaseModel[] sceneSolutions;

    public AudioClip[] onSceneSetCorrectAudioClip;

    public AudioSource theaterAudioSource;
    public AudioClip theaterIntroSentence;

    // Contains all the lights, the text and the "OPEN BOOK" and "PLAY!" button per scene
    public GameObject[] activeGameObjectsPerScene;

    public AudioClip lastLine;

    public TrapDoorView[] trapDoorsToOpenOnPuzzleFinished;

    /// <summary>
    /// Counts from 0 and reaches sceneSolutions.Length once every scene is solved;
    /// onSceneSetCorrectAudioClip must be at least as long as sceneSolutions.
    /// </summary>
    int currentSceneIndex;
    OptionsModel optiomModel;

    PlayerInfoModel pModel;

    bool perfectPlay = true;

    protected override void CheckSolution()
    {
        bool sceneSolutionIsCorrect = sceneSolutions[currentSceneIndex].CheckSolution();
        if (sceneSolutionIsCorrect)
        {
            // The clip plays before the index advances, so it belongs to the scene just solved.
            PlayTheaterScenePlayingSound(currentSceneIndex);

            currentSceneIndex++;

            // With five scenes, solving index 4 makes the index 5 and ends the puzzle; otherwise
            // the next scene starts, and SceneProp reads the sent index plus one as the scene
            // number, so index 2 leaves the props where they are.
            if (currentSceneIndex >= sceneSolutions.Length)
            {
                OnPuzzleSolved();
            }
            else
            {
                EventManager.TriggerEvent(TheaterEventTypes.START_THEATER_SCENE, currentSceneIndex);
                EnableSceneGameObjects(currentSceneIndex);
            }

        }
        else
        {
            // The index does not advance, so the next press checks the same scene again.
            OnPuzzleFail();
        }
    }

    void PlayTheaterBackgroundSound()
    {
        EventManager.TriggerEvent("soundDempenPuzzleAudio", false);
    }

    void PlayTheaterScenePlayingSound(int sceneIndex)
    {
        // A scene without a clip skips both the sound and the dimming.
        if (onSceneSetCorrectAudioClip[sceneIndex] != null)
        {
            EventManager.TriggerEvent("soundDempenPuzzleAudio", true, .5f);
            theaterAudioSource.Stop();
            theaterAudioSource.clip = onSceneSetCorrectAudioClip[sceneIndex];
            theaterAudioSource.Play();

            // Undoes the dimming once the clip finishes, using the clip's length as the delay; an
            // earlier clip's undo is dropped so it cannot fire mid-clip.
            CancelInvoke("PlayTheaterBackgroundSound");
            Invoke("PlayTheaterBackgroundSound", theaterAudioSource.clip.length);
        }
    }

    void PlayTheaterIntroSound()
    {
        EventManager.TriggerEvent("soundDempenPuzzleAudio", true, .5f);
        theaterAudioSource.Stop();
        theaterAudioSource.clip = theaterIntroSentence;
        theaterAudioSource.Play();
        Invoke("PlayTheaterBackgroundSound", theaterAudioSource.clip.length);
    }

    protected override void OnPuzzleFail()
    {
        EventManager.TriggerEvent(PuzzleEventTypes.PLAYER_FAILS);
        perfectPlay = false;
    }

    protected override void OnPuzzleSolved()
    {
        // Play last line
        StartCoroutine("PlayLastLine");

        // The solved event stays on this client, while the trap doors and achievements go to every
        // client by RPC.
        EventManager.TriggerEvent(PuzzleEventTypes.PLAYER_SOLVED_PUZZLE, PuzzleTypes.THEATER);
        this.GetComponent<PhotonView>().RPC("OpenTrapDoorsTheaterPuzzleRPC", PhotonTargets.All);

        // Once set, later play-button presses do nothing.
        puzzleFinished = true;

        this.GetComponent<PhotonView>().RPC("TheaterAchievementsUnlocked", PhotonTargets.All);

    }

    [PunRPC]
    void TheaterAchievementsUnlocked()
    {
        if (pModel.GetUserRole() == (int)SpawnPointView.PLAYER_ROLE.ROLE_ONE)
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "THEATER_PUZZLE_ROAM");
        }
        else
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "THEATER_PUZZLE_STUDY");
        }

        if (perfectPlay)
        {
            EventManager.TriggerEvent("ACHIEVEMENT_UNLOCKED", "PERFECT_PLAY_THEATER_PUZZLE");
        }

        // Notify everyone else that they achieved this new achievement too!
        EventManager.TriggerEvent(PuzzleEventTypes.PUZZLE_PERFECT_PLAY_STATUS, perfectPlay, true);
    }

    IEnumerator PlayLastLine()
    {
        // Waits for the last scene clip to finish, plus half a second; no wait for a scene without
        // a clip.
        AudioClip lastSceneClip = onSceneSetCorrectAudioClip[currentSceneIndex - 1];
        yield return new WaitForSeconds((lastSceneClip != null ? lastSceneClip.length : 0f) + .5f);

        // Stopping first replaces whatever is playing; after a 4.2 s final clip, the last line
        // starts 4.7 s after the solve.
        theaterAudioSource.Stop();
        theaterAudioSource.clip = lastLine;
        theaterAudioSource.Play();
    }

    [PunRPC]
    void OpenTrapDoorsTheaterPuzzleRPC()
    {
        foreach (var trapDoor in trapDoorsToOpenOnPuzzleFinished)
        {
            // Every client runs this RPC and unlocks each trap door locally by its view ID.
            EventManager.TriggerEvent("INTERACTION_TRAP_DOOR_UNLOCK", trapDoor.photonView.viewID);
        }
    }

    protected override void RegisterListeners()
    {
        EventManager.StartListening(TheaterEventTypes.PLAY_SCENE_BUTTON_CLICKED, OnScenePlayButtonClicked);
        EventManager.StartListening(TheaterEventTypes.THEATER_INTRO, OnTheaterIntro);
        EventManager.StartListening("optionsSFXVolumeChanged", OnSoundFXVolumeChanged);

        pModel = ModelManager.instance.GetModel("PlayerInfoModel") as PlayerInfoModel;

        optiomModel = (OptionsModel)ModelManager.instance.GetModel("OptionsModel");

        // The source starts at the saved SFX volume and does not loop, so each clip stops after
        // clip.length, which the timed undo relies on.
        theaterAudioSource.volume = optiomModel.GetSoundFXVolume();
        theaterAudioSource.loop = false;
    }

    protected override void RemoveListeners()
    {
        EventManager.StopListening(TheaterEventTypes.PLAY_SCENE_BUTTON_CLICKED, OnScenePlayButtonClicked);
        EventManager.StopListening(TheaterEventTypes.THEATER_INTRO, OnTheaterIntro);
        EventManager.StopListening("optionsSFXVolumeChanged", OnSoundFXVolumeChanged);
    }

    void OnSoundFXVolumeChanged(object[] arg0)
    {
        // args[0] must be a boxed float, or the cast throws.
        theaterAudioSource.volume = (float)arg0[0];
    }

    void OnTheaterIntro(object[] arg0)
    {
        PlayTheaterIntroSound();
    }

    void OnScenePlayButtonClicked(object[] arg0)
    {
        // Presses before the start or after the end are ignored.
        if (puzzleStarted && !puzzleFinished)
        {
            CheckSolution();
        }
    }

    void EnableSceneGameObjects(int sceneIndex)
    {
        // Only the element at sceneIndex stays active: with five entries and index 2, only the
        // third is shown, and an index past the end hides them all.
        for (int i = 0; i < activeGameObjectsPerScene.Length; i++)
        {
            activeGameObjectsPerScene[i].SetActive((i == sceneIndex));
        }
    }

    protected override void StartPuzzle(GameObject playerThatTriggeredIt)
    {
        // On a first start the index is 0, which SceneProp treats as scene one, sending every prop
        // to index 0.
        EventManager.TriggerEvent(TheaterEventTypes.START_THEATER_SCENE, currentSceneIndex);
        EventManager.TriggerEvent(TheaterEventTypes.ACTIVATE_THEATER_PUPPET, puzzleTimeInSeconds);
        // This lets play-button presses reach CheckSolution.
        puzzleStarted = true;
        EnableSceneGameObjects(currentSceneIndex);

        // We need this so that we don't return into the empty puzzle room when the player wins
        GameOverModel gom = ModelManager.instance.GetModel("GameOverState") as GameOverModel;
        gom.SetCauseOfDeath("The marionette finished the scene");
        ModelManager.instance.SaveData();
    }
}
