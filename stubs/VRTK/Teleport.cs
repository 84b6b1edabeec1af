// Stand-in for VRTK's teleporters: a forced teleport moves the teleporter's object (the play area)
// and raises Teleported with the destination.
using UnityEngine;

namespace VRTK
{
    public struct DestinationMarkerEventArgs
    {
        public Vector3 destinationPosition;
    }

    public delegate void DestinationMarkerEventHandler(object sender, DestinationMarkerEventArgs e);

    public partial class VRTK_BasicTeleport : MonoBehaviour
    {
        public event DestinationMarkerEventHandler Teleported;

        /// <summary>Moves this object to the position, turned to the rotation when one is given.</summary>
        public void ForceTeleport(Vector3 destinationPosition, Quaternion? destinationRotation = null)
        {
            transform.position = destinationPosition;
            if (destinationRotation.HasValue)
            {
                transform.rotation = destinationRotation.Value;
            }
            if (Teleported != null)
            {
                Teleported(this, new DestinationMarkerEventArgs { destinationPosition = destinationPosition });
            }
        }
    }

    public partial class VRTK_HeightAdjustTeleport : VRTK_BasicTeleport
    {
    }
}
