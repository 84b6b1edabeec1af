/*
 * Swaps the material on a cube for the painting carried by a hieroglyph puzzle solution. It
 * subscribes to the solution event in Start and unsubscribes in OnDestroy, and each solution it
 * receives replaces the cube renderer's material.
 */
using UnityEngine;

public class MultiImagePaintingView : MonoBehaviour
{
    public GameObject paintingCube;
    public float transitionSpeed;


    private bool paintingIsRotating;
    private bool isMovingLeft;
    private float rotationAmount;


    // Start is called before the first frame update

    void Start()
    {
        EventManager.StartListening("HIEROGLYPH_PUZZLE_SET_HIEROGLYPH_SOLUTION", OnSolutionRecieved);
    }

    private void OnDestroy()
    {
        EventManager.StopListening("HIEROGLYPH_PUZZLE_SET_HIEROGLYPH_SOLUTION", OnSolutionRecieved);
    }

    void OnSolutionRecieved(object[] arg0)
    {
        HieroglyphSolutionModel sol = (HieroglyphSolutionModel)arg0[0];
        paintingCube.GetComponent<Renderer>().material = sol.painting;


    }


}
