/*
 * Event name for a step on a spike pressure plate, prefixed like the other event tables.
 */
using UnityEngine;
public class SpikeEventTypes
{
    private const string PREFIX = "SPIKE_PUZZLE_";

    public const string PLAYER_STEPPED_ON_SPIKE_PRESSURE_PLATE = PREFIX + "PLAYER_STEPPED_ON_SPIKE_PRESSURE_PLATE";
}
