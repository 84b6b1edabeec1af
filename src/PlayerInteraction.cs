/*
 * Each frame, for the locally owned player only, casts a ray from the screen centre and tracks
 * which object it hits. IInteractable objects get OnPointedAt and OnPointedAtLeave calls, and the
 * interaction indicator event is raised or cleared. When the ray hits, work is done only if the
 * hit differs from lastDetectedObject. That field is cleared when the indicator is hidden or when
 * INTERACTION_UPDATE_USE_INDICATOR fires, which forces a fresh evaluation on the next hit.
 */
using UnityEngine;

[RequireComponent (typeof (PhotonView))]
public class PlayerInteraction : Photon.MonoBehaviour
{
    public float maxInteractionDistance;
    public Camera camera;
    private bool playerCanInteract;
    private IInteractable detectedObject = null;
    private GameObject lastDetectedObject = null;
    private RaycastHit raycastHit = new RaycastHit();
    private PlayerLeftHand leftHand;

    void Start()
    {
        EventManager.StartListening("INTERACTION_UPDATE_USE_INDICATOR", UpdateUseIndicator);
        leftHand = GetComponentInChildren<PlayerLeftHand>();
    }

    private void OnDestroy()
    {
       EventManager.StopListening("INTERACTION_UPDATE_USE_INDICATOR", UpdateUseIndicator);
    }

    public void UpdateUseIndicator(object[] arg0)
    {
        lastDetectedObject = null;
    }

    void Update()
    {
        if (photonView.isMine)
        {
            UpdateInteractionIndicator();
        }
    }

    void UpdateInteractionIndicator()
    {
        Ray cameraRay = camera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2));

        if (Physics.Raycast(cameraRay, out raycastHit, maxInteractionDistance))
        {
            // lastDetectedObject comes from raycastHit.transform, which is the Rigidbody's object
            // when the collider has one, while detectedObject is read from the collider itself.
            if (lastDetectedObject == null || raycastHit.transform != lastDetectedObject.gameObject.transform)
            {
                if (lastDetectedObject != null && lastDetectedObject.GetComponent<IInteractable>() != null)
                {
                    lastDetectedObject.GetComponent<IInteractable>().OnPointedAtLeave();
                }

                lastDetectedObject = raycastHit.transform.gameObject;
                detectedObject = raycastHit.collider.GetComponent<IInteractable>();
                
                if (detectedObject != null)
                {
                    // The ray reaches maxInteractionDistance, but each object can demand a closer
                    // range: a hit at 3 units on an object with interact distance 2 hides the
                    // indicator.
                    if (raycastHit.distance <= detectedObject.GetInteractDistance())
                    {
                        detectedObject.OnPointedAt();
                        if (detectedObject.IsInteractable())
                        {
                            ShowInteractionIndicator(detectedObject.GetUseIndicator());
                            playerCanInteract = true;
                        }
                        else
                        {
                            // The object stays the last one, so it still gets OnPointedAtLeave.
                            EventManager.TriggerEvent("INTERACTION_LOOKING_AT_INTERACTABLE", false);
                            playerCanInteract = false;
                        }
                    }
                    else
                    {
                        // Hiding clears lastDetectedObject, so the same object is evaluated again
                        // every frame and shows the indicator once the player moves within its
                        // range.
                        HideInteractionIndicator();
                    }
                }
                else
                {
                    HideInteractionIndicator();
                }
            }
        }
        else
        {
            // Runs on every frame the ray hits nothing, raising the hide event each time.
            if (lastDetectedObject != null && lastDetectedObject.GetComponent<IInteractable>() != null)
            {
                lastDetectedObject.GetComponent<IInteractable>().OnPointedAtLeave();
            }
            HideInteractionIndicator();
        }
    }

    void HideInteractionIndicator()
    {
        EventManager.TriggerEvent("INTERACTION_LOOKING_AT_INTERACTABLE", false);
        playerCanInteract = false;
        lastDetectedObject = null;
    }

    void ShowInteractionIndicator(string text)
    {
        EventManager.TriggerEvent("INTERACTION_LOOKING_AT_INTERACTABLE", true);
    }
}
