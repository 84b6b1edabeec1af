/// <summary>
/// String IDs under which MenuSoundManager registers and plays its clips.
/// </summary>
public class MenuSoundTypes
{
    public const string BUTTON_CLICKED = "menuButtonClicked";
    public const string KICK_PLAYER = "menuKickPlayer";
    public const string PLAYER_JOINED_ROOM = "menuPlayerJoinedRoom";
}
