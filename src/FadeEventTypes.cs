/// <summary>
/// Event name strings for screen fades, each starting with "fade", used as EventManager keys.
/// </summary>
public class FadeEventTypes {
    public const string FADE_IN = "fadeFadeIn";
    public const string FADE_OUT = "fadeFadeOut";
    public const string FADE_OUT_COMPLETE = "fadeFadeOutComplete";
    public const string FADE_IN_COMPLETE = "fadeFadeInComplete";
    public const string TELEPORT_PLAYER_FADE_OUT_COMPLETE = "fadeTELEPORT_PLAYER_FADE_OUT_COMPLETE";
}
