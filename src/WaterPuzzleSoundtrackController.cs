/*
 * The water puzzle's soundtrack controller; it registers no listeners of its own and removes none.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaterPuzzleSoundtrackController : BaseSoundtrackController
{
	#region BaseFunctions
	protected override void RegisterListeners()
	{}

	protected override void RemoveListeners()
	{}
	#endregion
}
