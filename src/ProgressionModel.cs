using UnityEngine;

/// <summary>
/// Checkpoint reached and per-puzzle perfect-play flags.
/// </summary>
[System.Serializable]
public class ProgressionModel : SaveModel
{
    public const string ID = "ProgressionModel";

    /// <summary>
    /// Checkpoints that can be resumed from, as GetCheckpoint returns them.
    /// </summary>
    public static class ECHECKPOINTS
    {
        public const int CHESS = 2;
        public const int SPIKE = 3;
    }

    int checkpoint;

    /// <summary>
    /// These flags start false and become true only through ResetPerfectPlaythroughs.
    /// </summary>
    public bool perfectPlayThrough;
    public bool perfectPlayEyesPuzzle;
    public bool perfectPlayPaintingPuzzle;
    public bool perfectPlayWaterPuzzle;
    public bool perfectPlayDungeonPuzzle;
    public bool perfectPlayChessPuzzle;
    public bool perfectPlaySpikePuzzle;
    public bool perfectPlayTheaterPuzzle;


    public ProgressionModel() : base()
    {
        version = 1;
        // Checkpoint 1 is the prologue, the same value ResetProgression returns to.
        checkpoint = 1;
    }

    //Setter for checkpoint
    public void SetCheckpoint(int value)
    {
        checkpoint = value;
    }

    //Getter for checkpoint
    public int GetCheckpoint()
    {
        return checkpoint;
    }

    /// <summary>
    /// Resets progression to prologue.
    /// </summary>
    public void ResetProgression()
    {
        checkpoint = 1;
    }

    /// <summary>
    /// Resets perfect playthroughs; setting all values back to true;
    /// </summary>
    public void ResetPerfectPlaythroughs()
    {
        perfectPlayThrough = true;
        perfectPlayEyesPuzzle = true;
        perfectPlayPaintingPuzzle = true;
        perfectPlayWaterPuzzle = true;
        perfectPlayDungeonPuzzle = true;
        perfectPlayChessPuzzle = true;
        perfectPlaySpikePuzzle = true;
        perfectPlayTheaterPuzzle = true;
    }

    /// <summary>
    /// oldVersion must be a ProgressionModel, or the cast throws. Only the checkpoint is carried
    /// over. The perfect-play flags keep this instance's values.
    /// </summary>
    public override void UpgradeModel(SaveModel oldVersion)  
    {
        //Old attribute : attribute retrieved from old Model
        checkpoint = ((ProgressionModel)oldVersion).GetCheckpoint();
    }
}
