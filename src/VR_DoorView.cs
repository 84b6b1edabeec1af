/*
 * Turns the VR use action on a door into a DoorView interaction, reported as coming from the local
 * player's Photon view.
 */
using UnityEngine;
using VRTK;

[RequireComponent(typeof(DoorView))]
public class VR_DoorView : VRTK_InteractableObject 
{
    DoorView doorView;
	
    protected override void Awake()
    {
        base.Awake();
        doorView = GetComponent<DoorView>();
    }

    public override void StartUsing(VRTK_InteractUse currentUsingObject = null)
    {
        base.StartUsing(currentUsingObject);
        doorView.OnInteraction(PlayerReferences.instance.playerPhotonView.viewID);
    }
}
