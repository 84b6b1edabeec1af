/*
 * Adds no listeners of its own to the base soundtrack controller.
 */
using UnityEngine;

public class HieroglyphSoundtrackController : BaseSoundtrackController 
{

	protected override void RegisterListeners ()
	{
		
	}

	protected override void RemoveListeners ()
	{
		
	}
}
