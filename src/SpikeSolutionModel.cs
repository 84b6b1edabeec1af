/*
 * Data for one spike layout: the safe plates and its book material.
 */
using UnityEngine;

public class SpikeSolutionModel : MonoBehaviour
{
    public SpikePressurePlateSlotView[] solutionSequence;

    public Material openBookMaterial;
}
