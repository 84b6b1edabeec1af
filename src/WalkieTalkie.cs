/*
 * A pickup item carried in the left hand whose light blinks until someone interacts with it.
 * Interaction stops the blinking, and the interaction RPC gives the item to the named player's
 * left hand unless it is already picked up.
 */
using UnityEngine;

public class WalkieTalkie : BasePickup
{
	public Light walkietalkieLight;

	public GameObject WalkieTalkieObject;

	void Start()
    {

        useIndicator = "Pickup";
        interactionDistance = 2f;
        // Toggles the light between off and intensity 8 every second, starting one second after
        // Start.
        InvokeRepeating("BlinkingLight", 1f, 1f);

    }

	void BlinkingLight()
	{

			if (walkietalkieLight.intensity > 0f)
			{
				walkietalkieLight.intensity = 0f;
			}
			else
			{
				walkietalkieLight.intensity = 8f;
			}

		
	}


	override public void OnInteraction(int photonOwnerId)
    {
        base.OnInteraction(photonOwnerId);
		// Cancels every Invoke on this component, which stops BlinkingLight and leaves the light
		// at its last intensity.
		CancelInvoke();
    }
    override protected void OnPickedUp()
    {
       
    }

    override public void OnItemDropped()
    {

    }


	private bool isMine(object[] arg0)
	{
		return (int)arg0[0] == photonView.viewID;
	}

    [PunRPC]
    override protected void OnInteractionRPC(int playerViewId)
    {
        if (pickedUp)
            return;

        PhotonView playerView = PhotonView.Find(playerViewId);
        playerView.gameObject.GetComponent<PlayerController>().PickupLeftHandItem(this);
        // With a range of zero, PlayerInteraction's distance check no longer passes for this item.
        interactionDistance = 0f;
    }

	override public void OnPointedAt()
    {
        
    }

    override public void OnPointedAtLeave()
    {

    }
}
