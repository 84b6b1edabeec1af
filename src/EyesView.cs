using UnityEngine;

public class EyesView : MonoBehaviour 
{
	public bool rightEye; // ref to which eye it is
	public Material eyeClosedMaterial; // ref to the closed material
	private MeshRenderer eyeMesh;
	private Material eyeOpenMaterial; // ref to the open material

	/// <summary>
	/// Makes sure all relevant listeners to open the eyes or set the color
	/// of the eyes are started.
	/// Sets the initial eye state to close
	/// </summary>
	private void Start()
	{
		// Both listeners start here, so a solution set or toggle raised before Start runs is
		// missed by this eye.
		EventManager.StartListening ("EYES_PUZZLE_EYE_SOLUTION_SET", SetEyeColor);
		EventManager.StartListening ("EYES_PUZZLE_EYES_TOGGLE", OpenEye);
		eyeMesh = GetComponent<MeshRenderer> ();
		// Starts closed; the open material stays null until a solution is set.
		eyeMesh.material = eyeClosedMaterial;
	}

	private void OnDestroy()
	{
		EventManager.StopListening ("EYES_PUZZLE_EYE_SOLUTION_SET", SetEyeColor);
		EventManager.StopListening ("EYES_PUZZLE_EYES_TOGGLE", OpenEye);
	}

	/// <summary>
	/// Sets the color of the eyes
	/// </summary>
	/// <param name="sol"></param>
	private void SetEyeColor(object[] sol) 
	{
		// Expects the first argument to be an EyePuzzleModel; any other type throws an invalid
		// cast.
		EyePuzzleModel solution = (EyePuzzleModel)sol [0];
		if (rightEye) 
		{
			eyeOpenMaterial = solution.rightEye;
		} 
		else 
		{
			eyeOpenMaterial = solution.leftEye;
		}
	}

	/// <summary>
	/// Opens the eyes
	/// </summary>
	/// <param name="arg0"></param>
	private void OpenEye(object[] arg0)
	{
		// If no solution event came first, eyeOpenMaterial is still null when assigned here.
		eyeMesh.material = eyeOpenMaterial;
	}
}
