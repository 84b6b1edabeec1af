/*
 * Serializable solution entry that pairs left and right eye materials with the glyph indices to
 * press.
 */
using System;
using UnityEngine;

[Serializable]
public class EyePuzzleModel {

    public string name = "Solution Name";
    public Material leftEye;
    public Material rightEye;
    public int[] glyphIndex;
}
