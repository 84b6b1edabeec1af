/*
 * Holds the event-name strings for the shared puzzle flow, used as keys with EventManager. Each
 * name is PREFIX plus the constant's own name, which keeps these names apart from the other event
 * tables that use different prefixes.
 */
using UnityEngine;
public class PuzzleEventTypes
{
    private const string PREFIX = "PUZZLE_EVENT_";

    public const string PLAYER_STEPPED_ON_START_PUZZLE_SLAB = PREFIX + "PLAYER_STEPPED_ON_START_PUZZLE_SLAB";
    public const string GAMEOVER_TIMER_EXPIRED = PREFIX + "GAMEOVER_TIMER_EXPIRED";
    public const string START_GAMEOVER_TIMER = PREFIX + "START_GAMEOVER_TIMER";

    public const string PLAYER_SOLVED_PUZZLE = PREFIX + "PLAYER_SOLVED_PUZZLE";
    public const string NEW_PUZZLE_STARTED = PREFIX + "NEW_PUZZLE_STARTED";
    public const string PUZZLE_HAS_ENDED = PREFIX + "PUZZLE_HAS_ENDED";
    public const string PLAYER_FAILS = PREFIX + "PLAYER_FAILS";
    public const string PUZZLE_PERFECT_PLAY_STATUS = PREFIX + "PUZZLE_PERFECT_PLAY_STATUS";
}
