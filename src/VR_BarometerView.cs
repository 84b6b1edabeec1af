/*
 * Routes the VR use action on a barometer to the BarometerView on the same object: a skill shot
 * while the meter is active, otherwise a regular interaction by the local player.
 */
using UnityEngine;
using VRTK;

[RequireComponent(typeof(BarometerView))]
public class VR_BarometerView : VRTK_InteractableObject
{
    BarometerView barometerView;
    
    // Use this for initialization
    protected override void Awake ()
    {
        base.Awake ();

        barometerView = GetComponent<BarometerView>();
    }

    public override void StartUsing(VRTK_InteractUse currentUsingObject = null)
    {
        base.StartUsing(currentUsingObject);

        barometerView = GetComponent<BarometerView>();

        if (barometerView.MeterIsActive())
        {
            barometerView.OnSkillShot();
        }
        else
        {
            barometerView.OnInteraction(PlayerReferences.instance.playerPhotonView.viewID);
        }
    }
}
