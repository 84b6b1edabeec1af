/// <summary>
/// Event name constants for the candle cluster puzzle, each made by appending a name to a shared
/// prefix and passed as a string to EventManager.
/// </summary>
public class CandleClusterEventTypes
{
	private const string PREFIX = "CANDLE_CLUSTER";

	public const string START_TIMER_FOR_CLUSTER = PREFIX + "START_TIMER_FOR_CLUSTER";

	public const string STOP_CLUSTER_LIGHT_OUT = PREFIX + "STOP_CLUSTER_LIGHT_OUT";

	public const string TIME_TRIGGER_BLOW_OUT_CANDLE = PREFIX + "TIME_TRIGGER_BLOW_OUT_CANDLE";

	public const string CLUSTER_OFF = PREFIX + "CLUSTER_OFF";

	public const string SET_AMOUNT_OF_CANDLES = PREFIX + "SET_AMOUNT_OF_CANDLES";

	public const string BLOW_OUT_CANDLE = PREFIX + "BLOW_OUT_CANDLE";
}
