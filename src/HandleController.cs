using UnityEngine;

/// <summary>
/// Base of a crank turned through its RotationManager.
/// </summary>
public class HandleController : MonoBehaviour
{
    protected RotationManager rotationManager;
    protected BoxCollider boxCollider;
    protected string useIndicator;

    protected virtual void Start()
    {
        rotationManager = GetComponent<RotationManager>();
        boxCollider = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// True when id is the view id of this handle's PhotonView.
    /// </summary>
    protected bool isMine(int id)
    {
        return id == GetComponent<PhotonView>().viewID;
    }
}
