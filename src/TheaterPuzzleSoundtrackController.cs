/*
 * Soundtrack controller for the theater puzzle that subscribes to no events of its own.
 */
using UnityEngine;

public class TheaterPuzzleSoundtrackController : BaseSoundtrackController
{
    protected override void RegisterListeners()
    {
    }

    protected override void RemoveListeners()
    {
    }
}
