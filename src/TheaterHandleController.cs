/*
 * Turns a rotating handle into moves of one theater prop. Each single rotation of this handle's
 * rotation manager is sent to the master client. The master raises the prop-move event with a step
 * of -1 for a right turn or +1 for a left turn, and other rotation values raise nothing. The
 * matching SceneProp then sends its new index to all clients.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class TheaterHandleController : HandleController
{

    public SceneProp.SCENE_PROP scene_prop;
    public int totalRotations = 100;

    protected override void Start()
    {
        base.Start();
        EventManager.StartListening("HANDLE_START_ROTATING", OnHandleStartRotating);
        EventManager.StartListening("HANDLE_STOP_ROTATING", OnHandleStopRotating);
        EventManager.StartListening("HANDLE_ROTATIONS_COMPLETE", OnHandleCompleteRotations);
        EventManager.StartListening("HANDLE_SINGLE_ROTATION_COMPLETE", OnHandleSingleRotation);

        // Set after base.Start so these values come after anything the base setup assigns; BOTH
        // lets the handle turn either way.
        rotationManager.totalRotations = totalRotations;
        rotationManager.rotation = RotationManager.ROTATION.BOTH;
        boxCollider.enabled = true;
        useIndicator = "Turn handle";
    }

    private void OnDestroy()
    {
        EventManager.StopListening("HANDLE_START_ROTATING", OnHandleStartRotating);
        EventManager.StopListening("HANDLE_STOP_ROTATING", OnHandleStopRotating);
        EventManager.StopListening("HANDLE_ROTATIONS_COMPLETE", OnHandleCompleteRotations);
        EventManager.StopListening("HANDLE_SINGLE_ROTATION_COMPLETE", OnHandleSingleRotation);
    }

    void OnHandleSingleRotation(object[] args)
    {
        // Every handle receives these events, so the sender's rotation manager is compared with
        // this handle's own.
        if ((RotationManager)args[0] != rotationManager) return;

        GetComponent<PhotonView>().RPC("HandleHasBeenTurned", PhotonTargets.MasterClient, (int)args[1]);
    }

    [PunRPC]
    void HandleHasBeenTurned(int rotation)
    {
        switch (rotation)
        {
            case (int)RotationManager.LOCALROTATION.RIGHT:
                EventManager.TriggerEvent(TheaterEventTypes.MOVE_THEATER_PROP, scene_prop, -1);
                break;

            case (int)RotationManager.LOCALROTATION.LEFT:
                EventManager.TriggerEvent(TheaterEventTypes.MOVE_THEATER_PROP, scene_prop, 1);
                break;

            default:
                break;
        }
    }

    void OnHandleStartRotating(object[] args)
    {
        if (!isMine((int)args[0])) return;
    }

    void OnHandleStopRotating(object[] args)
    {
        if (!isMine((int)args[0])) return;
    }

    void OnHandleCompleteRotations(object[] args)
    {
        if ((RotationManager)args[0] != rotationManager) return;

        boxCollider.enabled = true;
    }
}
