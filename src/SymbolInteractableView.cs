using UnityEngine;

public class SymbolInteractableView : MonoBehaviour, IInteractable 
{
	public int symbolID; //ref to a specific symbol (important)
	public float interactionDistance; // distance to interact with the symbols
	public float emissionValue; // addon emission value when looking at a symbol
	private Material symbolMaterial;
	private Color originalColor; // ref to original color when un-looking at a symbol
	private bool isSelected; // makes sure the player chose a symbol

	/// <summary>
	/// Sets the event to detect if the eye puzzle failed.
	/// Assign a normal material.
	/// Sets the original color of the symbols
	/// </summary>
	private void Start()
	{
		EventManager.StartListening ("EYES_PUZZLE_EYE_PUZZLE_FAILED", OnEyePuzzleFailed);
		// Reading .material gives this renderer its own material instance, so emission changes
		// light only this symbol.
		symbolMaterial = GetComponent<MeshRenderer> ().material;
		// Kept so a failed puzzle or look-away can restore the exact starting emission.
		originalColor = symbolMaterial.GetColor ("_EmissionColor");
	}

	private void OnDestroy()
	{
		EventManager.StopListening ("EYES_PUZZLE_EYE_PUZZLE_FAILED", OnEyePuzzleFailed);
	}

	private void OnEyePuzzleFailed(object[] arg0)
	{
		// Clears the selected state so hover highlighting works again after a failure.
		symbolMaterial.SetColor("_EmissionColor",originalColor);
		isSelected = false;
	}

	public float GetInteractDistance ()
	{
		return interactionDistance;
	}

	public string GetUseIndicator ()
	{
		return "Press";
	}

	public bool IsInteractable ()
	{
		return true;
	}

	public void OnInteraction (int playerPhotonId)
	{
		// Full emission marks the pressed symbol; hover uses half of it, e.g. 0.4 pressed against
		// 0.2 hovered.
		symbolMaterial.SetColor("_EmissionColor",new Color(emissionValue, emissionValue, emissionValue));
		isSelected = true;
		EventManager.TriggerEvent ("EYES_PUZZLE_EYES_SYMBOL_PRESS", new object[]{ symbolID });
		OneShotAudioManager.instance.PlaySound (SoundEffectTypes.instance.SNAP_SOUND, transform.position);
	}

	public void OnPointedAt ()
	{
		// A pressed symbol keeps its full glow until the puzzle fails, so hover changes are
		// ignored.
		if (isSelected) 
		{
			return;
		}
		symbolMaterial.SetColor("_EmissionColor",new Color(emissionValue / 2, emissionValue / 2, emissionValue / 2));
	}

	public void OnPointedAtLeave ()
	{
		if (isSelected) 
		{
			return;
		}
		symbolMaterial.SetColor ("_EmissionColor", originalColor);
	}
}
