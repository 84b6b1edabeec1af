using UnityEngine;

public class EyesEventTypes {

    private const string PREFIX = "EYES_PUZZLE_";

    /// <summary>
    /// Params - EyePuzzleModel - the solution that was selected
    /// </summary>
    public const string EYE_SOLUTION_SET = PREFIX + "EYE_SOLUTION_SET";

    /// <summary>
    /// Params - int - the index of the EyePuzzleGlyph object
    /// </summary>
    public const string EYES_SYMBOL_PRESS = PREFIX + "EYES_SYMBOL_PRESS";

    /// <summary>
    /// Params - None
    /// </summary>
    public const string EYE_PUZZLE_FAILED = PREFIX + "EYE_PUZZLE_FAILED";

    /// <summary>
    /// Params - None
    /// </summary>
    public const string EYES_TOGGLE = PREFIX + "EYES_TOGGLE";
}
