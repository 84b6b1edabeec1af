using UnityEngine;

/// <summary>
/// A stage cutout moved along local z in whole steps between index 0 and maxPositionIndex.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class SceneProp : Photon.PunBehaviour
{
    public enum SCENE_PROP
    {
        PEOPLE,
        KING,
        QUEEN,
        CASTLE,
        EVIL_KING
    }

    public enum STAGE_ORIGIN
    {
        LEFT,
        RIGHT
    }

    public SCENE_PROP scene_prop;

    // Index corresponding to the prop's current position in the scene
    public int currentPositionIndex;
    public int maxPositionIndex;
    public STAGE_ORIGIN originalPositionOnStage;

    Vector3 targetPosition;

    public float moveSpeed = 3.0f;
    public float moveStep = 5.0f;
    // Start is called before the first frame update
    void Start()
    {
        targetPosition = transform.localPosition;
        EventManager.StartListening(TheaterEventTypes.START_THEATER_SCENE, OnResetPropForScene);
        EventManager.StartListening(TheaterEventTypes.MOVE_THEATER_PROP, OnTheaterHandleRotated);
    }

    void OnDestroy()
    {
        EventManager.StopListening(TheaterEventTypes.START_THEATER_SCENE, OnResetPropForScene);
        EventManager.StopListening(TheaterEventTypes.MOVE_THEATER_PROP, OnTheaterHandleRotated);
    }

    void OnResetPropForScene(object[] args)
    {
        // Scenes 3 and 5 keep the props where the earlier scene left them. Scene 4 resets every
        // prop except the king.
        switch ((int)args[0] + 1)
        {
            // We handleScene three from the beginning, so we don't need to make any changes to the props
            case 3:
                break;
            // We handle scene four from the start but the king needs to be where he is
            case 4:
                if (scene_prop != SCENE_PROP.KING)
                {
                    MoveProp(0);
                }
                break;
            // We handle scene five from the start too but the background must have the evil king and the queen
            case 5:
                break;
            default:
                MoveProp(0);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Eases the prop toward its target each frame. A move only changes the target.
        if (transform.localPosition != targetPosition)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, moveSpeed * Time.deltaTime);
            
        }
    }

    void OnTheaterHandleRotated(object[] args)
    {
        // args[0] -> SCENE_PROP that identifies the rotation prop that was just rotated
        // args[1] -> Direction based on the Rotation state
        if ((SCENE_PROP)args[0] != scene_prop) return;

        // The new index is derived from this client's own index and then sent to all clients, so
        // every copy jumps to the same position.
        GetComponent<PhotonView>().RPC("MoveTheaterPropRPC", PhotonTargets.All, (currentPositionIndex + (int)args[1]));
    }

    [PunRPC]
    void MoveTheaterPropRPC(int index)
    {
        MoveProp(index);
    }

    void MoveProp(int targetIndex)
    {
        // Out-of-range or unchanged targets are ignored, so turning past either end does nothing.
        if (currentPositionIndex == targetIndex || targetIndex > maxPositionIndex || targetIndex < 0) return;
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.THEATER_CUTOUTS_MOVING, gameObject.transform.position);

        // DELTA Z
        // a - b = -(b - a)
        // a - c = - (c - a)
        // a = currentPosition, b = target position plus, c = target position minus
        if (currentPositionIndex < targetIndex)
        {

            // MOVE FOWARD
            float deltaZ = moveStep * (targetIndex - currentPositionIndex);
            
            // Props from the right move toward +z as the index grows, and props from the left move
            // toward -z. For example, with moveStep 5, going from index 0 to 2 shifts z by 10.
            targetPosition.z = originalPositionOnStage == STAGE_ORIGIN.RIGHT ?
                targetPosition.z + deltaZ
                : targetPosition.z - deltaZ;
            
        }
        else
        {
            // MOVE BACKWARD
            float deltaZ = moveStep * (currentPositionIndex - targetIndex);
            targetPosition.z = originalPositionOnStage == STAGE_ORIGIN.RIGHT ?
                targetPosition.z - deltaZ
                : targetPosition.z + deltaZ;
        }
        // The index is updated right away, even though the visible position catches up over later
        // frames.
        currentPositionIndex = targetIndex;

    }

}
