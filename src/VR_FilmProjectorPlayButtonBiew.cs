/*
 * Forwards VR use of the film projector's play button to FilmProjectorPlayButtonView after the
 * VRTK base handling, with the local player's Photon view ID as the interacting player.
 */
using UnityEngine;
using VRTK;

[RequireComponent(typeof(FilmProjectorPlayButtonView))]
public class VR_FilmProjectorPlayButtonBiew : VRTK_InteractableObject 
{
    FilmProjectorPlayButtonView playButton;
	
    protected override void Awake()
    {
        base.Awake();
        playButton = GetComponent<FilmProjectorPlayButtonView>();
    }

    public override void StartUsing(VRTK_InteractUse currentUsingObject = null)
    {
        base.StartUsing(currentUsingObject);

        playButton.OnInteraction(PlayerReferences.instance.playerPhotonView.viewID);
    }
}
