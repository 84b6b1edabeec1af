/// <summary>
/// Names the string keys used with EventManager for matchmaking. The senders and listeners in the
/// lobby panels have to use the same key for each event. Each key's payload is defined by its
/// sender, for example a bool for the status events and a room name for JOIN_ROOM.
/// </summary>
public class MatchmakingEventTypes
{
    public const string JOIN_RANDOM_STATUS = "matchmakingJoinRandomStatus";
    public const string ROOM_CREATION_STATUS = "matchmakingRoomCreationStatus";
    public const string ROOM_STATUS = "matchmakingRoomStatus";
    public const string MESSAGE_STATUS = "matchmakingMessageStatus";
    public const string JOIN_ROOM = "matchmakingJoinRoom";
    public const string CHECK_PASSWORD = "matchmakingCheckPassword";
    public const string INPUT_PASSWORD_STATUS = "matchmakingInputPasswordStatus";
    public const string PASSWORD_INCORRECT = "matchmakingPasswordIncorrect";
    public const string REFRESH_SERVER_LIST = "matchmakingRefreshServerList";
    public const string LOBBY_STATUS = "matchmakingLobbyStatus";
    public const string STARTING_GAME = "lobby_StartingGame";
}
