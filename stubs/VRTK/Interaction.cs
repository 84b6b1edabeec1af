// Stand-in for VRTK's interaction parts: interactable objects, the controller's use and grab, snap
// drop zones and the wheel control. No tracking: a test plays the VR player by calling what VRTK
// calls (StartUsing, Grabbed, the snap events) and says what a controller touches.
using UnityEngine;

namespace VRTK
{
    public partial class VRTK_InteractableObject : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public virtual void StartUsing(VRTK_InteractUse currentUsingObject = null)
        {
        }

        public virtual void StopUsing(VRTK_InteractUse previousUsingObject = null)
        {
        }

        public virtual void Grabbed(VRTK_InteractGrab currentGrabbingObject = null)
        {
        }

        /// <summary>The highlight is not drawn.</summary>
        public virtual void ToggleHighlight(bool toggle)
        {
        }
    }

    public partial class VRTK_InteractUse : MonoBehaviour
    {
    }

    public partial class VRTK_InteractGrab : MonoBehaviour
    {
        /// <summary>Host side, not VRTK's API: the object this controller touches, set by a test.</summary>
        public GameObject touchedObject;

        GameObject grabbedObject;

        /// <summary>With an empty hand, grabs the touched object if it is interactable.</summary>
        public void AttemptGrab()
        {
            VRTK_InteractableObject interactable = touchedObject == null ? null : touchedObject.GetComponent<VRTK_InteractableObject>();
            if (grabbedObject == null && interactable != null)
            {
                grabbedObject = touchedObject;
                interactable.Grabbed(this);
            }
        }

        public GameObject GetGrabbedObject()
        {
            return grabbedObject;
        }
    }

    public struct SnapDropZoneEventArgs
    {
        public GameObject snappedObject;
    }

    public partial class VRTK_SnapDropZone : MonoBehaviour
    {
        public virtual void OnObjectSnappedToDropZone(SnapDropZoneEventArgs e)
        {
        }

        public virtual void OnObjectUnsnappedFromDropZone(SnapDropZoneEventArgs e)
        {
        }
    }

    /// <summary>The wheel control; its turns reach the game through trigger messages.</summary>
    public partial class VRTK_Wheel : MonoBehaviour
    {
    }
}
