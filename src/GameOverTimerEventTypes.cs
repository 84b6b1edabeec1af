/// <summary>
/// Names the events that control the game-over countdown, plus the one raised when time runs out;
/// senders and the timer must use the same keys.
/// </summary>
public class GameOverTimerEventTypes
{
    public const string START_GAMEOVER_TIMER = "gotStartGameOverTimer";
    public const string STOP_GAMEOVER_TIMER = "gotStopGameOverTimer";
    public const string RESUME_GAMEOVER_TIMER = "gotResumeGameOverTimer";
    public const string PAUSE_GAMEOVER_TIMER = "gotPauseGameOverTimer";
    public const string CHANGE_GAMEOVER_TIMER = "gotChangeGameOverTimer";
    public const string INCREASE_GAMEOVER_TIMER = "gotIncreaseGameOverTimer";
    public const string GAMEOVER_TIMER_EXPIRED = "gotGameOverTimerExpired";
}
