/*
 * Turns groups of scene meshes on and off area by area, one object at a time. A TOGGLE_MESH_AREAS
 * event names the areas to keep, and OnMeshAreasToggled works out which areas to enable or
 * disable. ToggleMeshGroup then starts a coroutine walk through each root mesh's hierarchy that
 * spaces the changes by a delay. When a walk returns to its root, OnMeshGroupToggleComplete
 * records the root's state in the model's meshStatus. Once every root matches, it takes the area
 * off activeToggles and, when enabling, adds it to enabledAreas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DynamicMeshController : MonoBehaviour {
	[Header("Drag 'n drop all mesh mesh models used in the scene in this list.")]
	public DynamicMeshModel[] meshAreas;

	/// <summary>
	/// Areas whose every root mesh has finished enabling.
	/// </summary>
	List<DynamicMeshArea> enabledAreas;
	/// <summary>
	/// Areas with a walk started and not yet finished.
	/// </summary>
	List<DynamicMeshArea> activeToggles;

	void Start () {
		EventManager.StartListening(DynamicMeshEventTypes.TOGGLE_MESH_AREAS, OnMeshAreasToggled);
		enabledAreas = new List<DynamicMeshArea>();
		activeToggles = new List<DynamicMeshArea>();
	}

	void OnDestroy () {
		EventManager.StopListening(DynamicMeshEventTypes.TOGGLE_MESH_AREAS, OnMeshAreasToggled);
	}

	/// <param name="args[0]">DynamicMeshArea[] List of areas to not toggle off.</param>
	/// <param name="args[1]">float defines the delay in seconds per mesh when being activated.</param>
	void OnMeshAreasToggled(object[] args)
	{
		// Halts every walk in progress; roots left in PROCESSING are picked up again because every
		// area in activeToggles is toggled below, and PROCESSING never equals a target state.
		StopAllCoroutines();
		ArrayList dontDisable = new ArrayList((DynamicMeshArea[])args[0]);
		float delayInSeconds = (float)args[1];

		List<DynamicMeshArea> removeFromList = new List<DynamicMeshArea>();

		// Toggle active meshes accordingly
		foreach (DynamicMeshArea area in activeToggles)
		{
			bool isEnabled = dontDisable.Contains(area);
			// The area is already in activeToggles, so ToggleMeshGroup does not grow the list
			// being looped over.
			ToggleMeshGroup(area, isEnabled, delayInSeconds);

			// This area stays even tho it was active
			if (isEnabled)
			{
				// Removed so the last loop does not start it a second time.
				dontDisable.Remove(area);
			}
		}

		// Find areas that needs to be disabled
		List<DynamicMeshArea> notActiveAreas = new List<DynamicMeshArea>();
		foreach (DynamicMeshArea area in enabledAreas)
		{
			if (!dontDisable.Contains(area))
			{
				notActiveAreas.Add(area);
				removeFromList.Add(area);
			}
		}

		// Toggle enabled meshes accordingly
		foreach (DynamicMeshArea area in notActiveAreas)
		{
			ToggleMeshGroup(area, false, delayInSeconds);
		}

		// Remove the ones we disabled from the enabled areas list
		enabledAreas.RemoveAll(t => removeFromList.Contains(t));

		// Listed areas not handled above are enabled unless already fully enabled.
		foreach (DynamicMeshArea area in dontDisable)
		{
			if (!enabledAreas.Contains(area))
			{
				ToggleMeshGroup(area, true, delayInSeconds);
			}
		}
	}

	void ToggleMeshGroup(DynamicMeshArea area, bool enable, float meshEnableInterval)
	{
		foreach (DynamicMeshModel model in meshAreas)
		{
			if (model.area == area)
			{
				if (!activeToggles.Contains(area))
				{
					activeToggles.Add(area);
				}

				DynamicMeshModel.MeshState targetState;
				if (enable)
				{
					targetState = DynamicMeshModel.MeshState.ENABLED;
				}
				else
				{
					targetState = DynamicMeshModel.MeshState.DISABLED;
				}

				for (int i = 0; i < model.meshes.Length; i++)
				{
					GameObject mesh = model.meshes[i];
					// Roots already at the target are skipped; a root in PROCESSING is walked
					// again.
					if (model.meshStatus[mesh] == targetState)
					{
						continue;
					}

					model.meshStatus[mesh] = DynamicMeshModel.MeshState.PROCESSING;
					StartCoroutine(ToggleMeshGroupRecursive(mesh, enable, meshEnableInterval, area, mesh, false, mesh));
				}
				break;
			}
		}
	}

	IEnumerator ToggleMeshGroupRecursive(GameObject target, bool enable, float meshEnableInterval, DynamicMeshArea area, GameObject root, bool moveInParent, GameObject fromNode)
	{
		// activeInHierarchy includes the parents' state, so when disabling only the root waits the
		// interval: once it is off, every descendant already reads inactive and takes one frame.
		if (target.activeInHierarchy != enable)
		{
			yield return new WaitForSeconds(meshEnableInterval);
		}
		else
		{
			yield return null;
		}

		target.SetActive(enable);

		// Order of the walk: down to the first child, up when a node has no children, and from the
		// parent on to the sibling after fromNode. Example: root R with children A (holding A1)
		// and B visits R, A, A1, A, R, B, R, then completes.
		List<Transform> children = target.transform.Cast<Transform>().ToList();
		if (children.Count > 0)
		{
			GameObject nextTarget = children[0].gameObject;
			if (moveInParent)
			{
				bool fromChild = false;
				for (int i = 0; i < children.Count; i++)
				{
					if (children[i].gameObject == fromNode && (i + 1) < children.Count)
					{
						nextTarget = children[i + 1].gameObject;
						fromChild = true;
						break;
					}
				}

				if (fromChild)
				{
					StartCoroutine(ToggleMeshGroupRecursive(nextTarget, enable, meshEnableInterval, area, root, false, target));
				}
				else if (target == root)
				{
					OnMeshGroupToggleComplete(area, enable, root);
				}
				else
				{
					StartCoroutine(ToggleMeshGroupRecursive(target.transform.parent.gameObject, enable, meshEnableInterval, area, root, true, target));
				}
			}
			else
			{
				StartCoroutine(ToggleMeshGroupRecursive(nextTarget, enable, meshEnableInterval, area, root, false, target));
			}
		}
		else
		{
			if (target == root)
			{
				OnMeshGroupToggleComplete(area, enable, root);
			}
			else
			{
				StartCoroutine(ToggleMeshGroupRecursive(target.transform.parent.gameObject, enable, meshEnableInterval, area, root, true, target));
			}
		}
	}

	void OnMeshGroupToggleComplete(DynamicMeshArea area, bool enable, GameObject root)
	{
		DynamicMeshModel model = null;
		foreach (DynamicMeshModel candidate in meshAreas)
		{
			if (candidate.area == area)
			{
				model = candidate;
				break;
			}
		}

		DynamicMeshModel.MeshState targetState;
		if (enable)
		{
			targetState = DynamicMeshModel.MeshState.ENABLED;
		}
		else
		{
			targetState = DynamicMeshModel.MeshState.DISABLED;
		}

		model.meshStatus[root] = targetState;

		bool isActiveAreaDone = true;
		foreach (KeyValuePair<GameObject, DynamicMeshModel.MeshState> keyVal in model.meshStatus)
		{
			if (keyVal.Value != targetState)
			{
				isActiveAreaDone = false;
				break;
			}
		}

		if (isActiveAreaDone)
		{
			activeToggles.Remove(area);
			if (enable && !enabledAreas.Contains(area))
			{
				enabledAreas.Add(area);
			}
		}
	}
}
