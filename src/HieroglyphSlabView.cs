using UnityEngine;

/// <summary>
/// Makes sure a hieroglyph slab can be reset if the puzzle has been completed
/// </summary>
public class HieroglyphSlabView : MonoBehaviour 
{
	/// <summary>
	/// Registers the starting position of this slab
	/// Register the listener for reset
	/// </summary>
	private Vector3 originalPosition;
	private Quaternion originalRotation;
	private Transform originalParent;
	private Vector3 originalScale;
	private void Start()
	{
		// World transform is recorded at Start, so a slab moved before Start resets to that place.
		originalPosition = transform.position;
		originalRotation = transform.rotation;
		originalParent = transform.parent;
		originalScale = transform.localScale;
		EventManager.StartListening (HieroglyphEventTypes.RESET_HIEROGLYPH_SLABS, OnReset);
	}

	private void OnDestroy()
	{
		EventManager.StopListening (HieroglyphEventTypes.RESET_HIEROGLYPH_SLABS, OnReset);
	}

	public void ResetSingleSlab()
	{
		OnReset (null);
	}

	/// <summary>
	/// Resets the transform of this slab
	/// </summary>
	/// <param name="arg0"></param>
	private void OnReset(object[] arg0)
	{
		// The parent is restored before the world position and rotation so they end up in the
		// recorded place.
		transform.parent = originalParent;
		transform.position = originalPosition;
		transform.rotation = originalRotation;
		transform.localScale = originalScale;
	}
}
