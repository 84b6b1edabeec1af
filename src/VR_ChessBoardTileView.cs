/*
 * Forwards the VR use action on a chess board tile to its ChessBoardTileView, passing the local
 * player's Photon view ID as the interacting player.
 */
using UnityEngine;
using VRTK;

[RequireComponent(typeof(ChessBoardTileView))]
public class VR_ChessBoardTileView : VRTK_InteractableObject 
{
    ChessBoardTileView tileView;
	
    protected override void Awake()
    {
        base.Awake();
        tileView = GetComponent<ChessBoardTileView>();
    }

    public override void StartUsing(VRTK_InteractUse currentUsingObject = null)
    {
        base.StartUsing(currentUsingObject);

        tileView.OnInteraction(PlayerReferences.instance.playerPhotonView.viewID);
    }
}
