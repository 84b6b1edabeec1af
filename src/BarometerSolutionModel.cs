/*
 * Holds a solution sprite and a pointer rotation range, with each bound limited to -60..60 in the
 * Inspector.
 */
using UnityEngine;

public class BarometerSolutionModel : MonoBehaviour
{
    public Sprite solutionImage;

    [Range(-60.0f, 60.0f)] public float pointerRotationMin;
    [Range(-60.0f, 60.0f)] public float pointerRotationMax;
}
