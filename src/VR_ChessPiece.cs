/*
 * Forwards VR use on a chess piece to the ChessPiece component on the same object, identifying the
 * user by the local player's Photon view ID.
 */
using UnityEngine;
using VRTK;

[RequireComponent(typeof(ChessPiece))]
public class VR_ChessPiece : VRTK_InteractableObject 
{
    ChessPiece chessPiece;
	
    protected override void Awake()
    {
        base.Awake();
        chessPiece = GetComponent<ChessPiece>();
    }

    public override void StartUsing(VRTK_InteractUse currentUsingObject = null)
    {
        base.StartUsing(currentUsingObject);

        chessPiece.OnInteraction(PlayerReferences.instance.playerPhotonView.viewID);
    }
}
