using UnityEngine;

/// <summary>
/// The soundtrack of one puzzle; its first clip is played.
/// </summary>
[System.Serializable]
public class SoundtrackModel
{
    public PuzzleTypes puzzleType;
    public AudioClip[] audioClip;
    public bool shouldLoop;
}
