/*
 * Map surface whose transparency tracks the chandelier and which a player can inspect up close.
 * While the chandelier is in range, as reported by ChandelierModelView's trigger events, Update
 * sets alpha from the distance to the chandelier scaled by the chandelier's sphere-collider
 * radius. Leaving range resets alpha. Interaction toggles inspection: it moves the camera to a
 * lock position, disables movement and raises the minigame flag, and undoes these on the next
 * interaction.
 */
using UnityEngine;

public class DungeonMapView : MonoBehaviour, IInteractable {

    public enum MAP_TYPE
    {
        LIT,
        UNLIT
    }

    public MAP_TYPE mapType;
	public ChandelierModelView chandelierModel;
    public Transform cameraLockPosition;
    public string useIndicator;
    public string exitIndicator;
    public float interactionDistance;
    public bool isInteractable;
	private bool isTracking;
	private Material mat;
	private float chandelierTriggerRadius;

    private bool isBeingInspected;


    void Start()
    {
		EventManager.StartListening (DungeonEventTypes.CHANDELIER_IN_RANGE_OF_MAP, OnChandelierInRange);
		EventManager.StartListening (DungeonEventTypes.CHANDELIER_OUT_RANGE_OF_MAP, OnChandelierOutRange);

		mat = GetComponent<Renderer> ().material;
        // The radius is read once here, so later changes to the collider are not picked up.
        chandelierTriggerRadius = chandelierModel.GetComponent<SphereCollider>().radius;

        ResetAlpha();

        // A map marked as not interactable also has its mesh collider disabled.
        GetComponent<MeshCollider>().enabled = isInteractable;

    }

    private void OnDestroy()
    {
		EventManager.StopListening (DungeonEventTypes.CHANDELIER_IN_RANGE_OF_MAP, OnChandelierInRange);
		EventManager.StopListening (DungeonEventTypes.CHANDELIER_OUT_RANGE_OF_MAP, OnChandelierOutRange);

    }


    private void OnChandelierInRange(params object[] arg0)
    {
        isTracking = true;
    }


    private void ResetAlpha()
    {
        // Resting alpha: LIT maps are transparent (0) and UNLIT maps opaque (1).
        float a = mapType == MAP_TYPE.LIT ? 0 : 1;
        mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, a);
    }

    void OnChandelierOutRange(params object[] arg0)
    {
        ResetAlpha();
        isTracking = false;
    }

    void Update()
    {
		if (isTracking) {
			float distance = Vector3.Distance (gameObject.transform.position, chandelierModel.gameObject.transform.position);

			//map starts at chandelier start ends at chandelier end.
			float v = 1 / chandelierTriggerRadius * distance;

            // Example: with radius 4 and distance 1, v is 0.25, so a LIT map shows at 0.75 and an
            // UNLIT one at 0.25. A LIT map therefore grows more opaque as the chandelier nears,
            // and an UNLIT map fades.
            float a = mapType == MAP_TYPE.LIT ? 1 - v : v;
            mat.color = new Color (mat.color.r, mat.color.g, mat.color.b, a);
		}
    }

    public void OnInteraction(int playerPhotonId)
    {
        if (isBeingInspected)
        {
            StopInspecting();
        }
        else
        {
            Inspect();
        }

        // Raised after the toggle, so the indicator refresh reads the new isBeingInspected and
        // gets the exit or use text.
        EventManager.TriggerEvent("INTERACTION_UPDATE_USE_INDICATOR");
    }

    private void StopInspecting()
    {
        isBeingInspected = false;
        EventManager.TriggerEvent("playerTransitionCameraBackToPlayer");
        OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.OPEN_BOOK, transform.position);
        EventManager.TriggerEvent("playerTogglePlayerMovement", true);

        // The minigame flag is cleared 0.1 seconds later. Invoke finds the method by its name
        // string, so renaming EnableMenuWithDelay silently stops this call.
        Invoke("EnableMenuWithDelay", 0.1f);
    }

    private void EnableMenuWithDelay()
    {
        EventManager.TriggerEvent("optionsIsPlayerMinigame", false);
    }

    private void Inspect()
    {
		EventManager.TriggerEvent("playerTransitionCameraToPosition", cameraLockPosition.transform.position, cameraLockPosition.transform.rotation);

		OneShotAudioManager.instance.PlaySound(SoundEffectTypes.instance.OPEN_BOOK, transform.position);

		EventManager.TriggerEvent("optionsIsPlayerMinigame", true);

		EventManager.TriggerEvent("playerTogglePlayerMovement", false);

		isBeingInspected = true;

    }


    public string GetUseIndicator(){
        if (isBeingInspected)
        {
            return exitIndicator;
        }
        return useIndicator;
    }

    public float GetInteractDistance(){
        return interactionDistance;
    }

    public void OnPointedAt(){

    }
    public void OnPointedAtLeave(){

    }

    public bool IsInteractable(){
        return isInteractable;
    }


}
