/*
 * Holds the game's sound clips, each assigned in the inspector, behind a static instance; Awake
 * keeps the first copy to wake and removes any later one, so every reader of instance sees the
 * same clips.
 */
using UnityEngine;

/// <summary>
/// The game's sound effects, set in the inspector and read by name.
/// </summary>
public class SoundEffectTypes : MonoBehaviour
{
    /// <summary>
    /// Null until the first Awake runs, so a read from another script's Awake may find nothing,
    /// depending on execution order.
    /// </summary>
    public static SoundEffectTypes instance;

    public AudioClip DOOR_BARS_DROP;
    public AudioClip DOOR_CLOSING;
    public AudioClip DOOR_LOCKED;
    public AudioClip DOOR_OPENING;
    public AudioClip DOOR_SLAM_SOUND;
    public AudioClip DOOR_UNLOCKED;
    public AudioClip DUNGEON_LEVER;
    public AudioClip EXTINGUISH_TORCH;
    public AudioClip GENERATOR_BAROMETER_FAIL;
    public AudioClip GENERATOR_BAROMETER_SUCCESS_FIRST;
    public AudioClip GENERATOR_BAROMETER_SUCCESS_SECOND;
    public AudioClip GENERATOR_BAROMETER_SUCCESS_THIRD;
    public AudioClip GENERATOR_LEVER_USE;
    public AudioClip LIT_TORCH;
    public AudioClip OPEN_BOOK;
    public AudioClip PICKUP_ITEM;
    public AudioClip PUZZLE_FAILED;
    public AudioClip PUZZLE_SOLVED;
    public AudioClip RAISE_SPIKES;
    public AudioClip SNAP_CONFIRMED_SOUND;
    public AudioClip SNAP_SOUND;
    public AudioClip STONE_CARVING;
    public AudioClip THEATER_CUTOUTS_MOVING;
    public AudioClip THEATER_LEVER_TURN;
    public AudioClip THEATER_SPOTLIGHT_ON;
    public AudioClip THEATER_SPOTLIGHT_SWITCH;
    public AudioClip THEATER_TRAP_DOOR_CLOSE;
    public AudioClip THEATER_TRAP_DOOR_OPEN;
    public AudioClip WALKIE_TALKIE_TURN_OFF;
    public AudioClip WALKIE_TALKIE_TURN_ON;
    public AudioClip WATER_VALVE_TURNING;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Destroy takes the whole game object with any other components on it, and Unity removes
        // it only at the end of the frame.
        if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
