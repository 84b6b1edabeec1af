/*
 * Lists an area's root meshes and their toggle states; Awake marks each DISABLED, and a mesh
 * listed twice makes Dictionary.Add throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicMeshModel : MonoBehaviour {
	public enum MeshState
	{
		ENABLED,
		DISABLED,
		PROCESSING
	}
	public DynamicMeshArea area;
	public GameObject[] meshes;
	public Dictionary<GameObject, MeshState> meshStatus = new Dictionary<GameObject, MeshState>();

	void Awake()
	{
		foreach (GameObject mesh in meshes)
		{
			meshStatus.Add(mesh, MeshState.DISABLED);
		}
	}
}
