using UnityEngine;

public class HieroglyphSlabPickup : BasePickup 
{
	private Material material; // ref to material
	public float resetTimeOnDrop = 2.0f; // delay to reset this pickup when it has been dropped

	/// <summary>
	/// Makes sure this item can be picked up
	/// </summary>
	public void Start () 
	{
		useIndicator = "Pickup";
		interactionDistance = 2.0f;
		material = GetComponent<MeshRenderer> ().material;
	}

	public override void OnInteraction (int playerPhotonId)
	{
		base.OnInteraction (playerPhotonId);
	}

	protected override void OnPickedUp ()
	{
		OneShotAudioManager.instance.PlaySound (SoundEffectTypes.instance.PICKUP_ITEM, transform.position);
		// Picked up or placed again: a reset still pending from a drop is dropped.
		CancelInvoke ("ResetSlab");
	}

	/// <summary>
	/// Resets this slab after an amount of seconds after the player has let go of this slab
	/// </summary>
	public override void OnItemDropped()
	{
		// Physics goes back on so the dropped slab falls until the reset.
		GetComponent<Rigidbody> ().isKinematic = false;
		// The reset is cancelled if the slab is picked up or placed before it runs.
		Invoke ("ResetSlab", resetTimeOnDrop);
	}

	/// <summary>
	/// Resets this slab back to its starting position
	/// </summary>
	private void ResetSlab()
	{
		GetComponent<Rigidbody> ().isKinematic = true;
		// Clears the slot marking and puts the transform back, in that order.
		GetComponent<HieroglyphSlabModel> ().ResetSingleSlab ();
		GetComponent<HieroglyphSlabView> ().ResetSingleSlab ();
	}

	public override void OnPointedAt ()
	{
		// lights up this object when pointing at it
		material.SetColor("_EmissionColor", new Color(0.075f,0.075f,0.075f));
	}

	public override void OnPointedAtLeave ()
	{
		// reset the light to the original state
		material.SetColor("_EmissionColor", new Color(0.0f,0.0f,0.0f));
	}
}
