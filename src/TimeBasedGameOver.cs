/*
 * Runs a networked countdown controlled through EventManager events. Only the master decreases
 * timeLeft, scaled by timerSpeed, and streams it to the other client. Every client with the timer
 * started checks for expiry in Update. Stopping clears timerStarted, so expiry is raised once per
 * start. Pause saves the remaining time and resume restores it, while solving a puzzle stops the
 * timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeBasedGameOver : Photon.MonoBehaviour, IPunObservable
{
    public float timeLeft;

    private bool timerStarted;

    /// <summary>
    /// Holds the remaining time while paused; ResumeGameOverTimer copies it back into timeLeft.
    /// </summary>
    private float pausedTime;

    private float timeStep;


    /// <summary>
    /// Rate multiplier for the countdown; each INCREASE event adds 0.3. For example, after two
    /// increases, 10 s of real time removes 16 s.
    /// </summary>
    private float timerSpeed = 1f;



    void Start()
    {
        EventManager.StartListening(GameOverTimerEventTypes.START_GAMEOVER_TIMER, StartGameOverTimer);
        EventManager.StartListening(GameOverTimerEventTypes.STOP_GAMEOVER_TIMER, StopGameOverTimer);
        EventManager.StartListening(GameOverTimerEventTypes.RESUME_GAMEOVER_TIMER, ResumeGameOverTimer);
        EventManager.StartListening(GameOverTimerEventTypes.PAUSE_GAMEOVER_TIMER, PauseGameOverTimer);
        EventManager.StartListening(GameOverTimerEventTypes.CHANGE_GAMEOVER_TIMER, ChangeGameOverTimer);
        EventManager.StartListening(GameOverTimerEventTypes.INCREASE_GAMEOVER_TIMER, IncreaseGameOverTimer);
        EventManager.StartListening("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", OnPuzzleSolved);
    }

    void OnDestroy()
    {
        EventManager.StopListening(GameOverTimerEventTypes.START_GAMEOVER_TIMER, StartGameOverTimer);
        EventManager.StopListening(GameOverTimerEventTypes.STOP_GAMEOVER_TIMER, StopGameOverTimer);
        EventManager.StopListening(GameOverTimerEventTypes.RESUME_GAMEOVER_TIMER, ResumeGameOverTimer);
        EventManager.StopListening(GameOverTimerEventTypes.PAUSE_GAMEOVER_TIMER, PauseGameOverTimer);
        EventManager.StopListening(GameOverTimerEventTypes.CHANGE_GAMEOVER_TIMER, ChangeGameOverTimer);
        EventManager.StopListening(GameOverTimerEventTypes.INCREASE_GAMEOVER_TIMER, IncreaseGameOverTimer);
        EventManager.StopListening("PUZZLE_EVENT_PLAYER_SOLVED_PUZZLE", OnPuzzleSolved);
    }

    void OnPuzzleSolved(object[] puzzleType)
    {
        StopGameOverTimer(null);
    }

    void Update()
    {
        if (timerStarted && PhotonNetwork.isMasterClient)
        {
            // Only the master counts down; the other client takes timeLeft from the stream.
            timeLeft -= Time.deltaTime * timerSpeed;
        }

        // Runs on every client that started the timer, so each client raises the expired event
        // once timeLeft reaches zero.
        if (timerStarted && timeLeft <= 0f)
        {
            StopGameOverTimer(null);
            Debug.Log("Game over in update");
            EventManager.TriggerEvent(GameOverTimerEventTypes.GAMEOVER_TIMER_EXPIRED);
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The master always writes and the other client always reads, so the stream carries one
        // float per update.
        if (PhotonNetwork.isMasterClient)
        {
            stream.SendNext(timeLeft);
        }
        else //client
        {
            timeLeft = (float)stream.ReceiveNext();
        }
    }

    public string FormatGameOverTime(float time)
    {
        // For example, 125.7 s gives minutes = 2 and seconds = floor(5.7) = 5, which formats as
        // "2:05".
        int minutes = Mathf.FloorToInt(time / 60);
        int seconds = Mathf.FloorToInt(time - minutes * 60);

        string timeFormat = string.Format("{0:0}:{1:00}", minutes, seconds);

        return timeFormat;
    }

    void StartGameOverTimer(object[] time)
    {
        // time[0] must be a boxed float; unboxing an int here throws.
        timeLeft = (float)time[0];
        timerStarted = true;
    }

    void StopGameOverTimer(object[] time)
    {
        // Stopping also clears pausedTime, so a later resume cannot restore an older value.
        timeLeft = 0;
        pausedTime = 0;
        timerStarted = false;
    }

    void ChangeGameOverTimer(object[] time)
    {
        // Adds a signed amount to the remaining time; a negative value shortens the countdown.
        timeLeft += (float)time[0];
    }

    void ResumeGameOverTimer(object[] time)
    {
        timeLeft = pausedTime;
        timerStarted = true;
    }

    void PauseGameOverTimer(object[] time)
    {
        pausedTime = timeLeft;
        timerStarted = false;
    }

    void IncreaseGameOverTimer(object[] time)
    {
        timerSpeed += 0.3f;
    }
}
