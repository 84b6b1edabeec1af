// Stand-in for VRTK's controller events: a test presses a button by calling the method VRTK calls
// when the headset's controller reports it.
using UnityEngine;

namespace VRTK
{
    public struct ControllerInteractionEventArgs
    {
    }

    public delegate void ControllerInteractionEventHandler(object sender, ControllerInteractionEventArgs e);

    public partial class VRTK_ControllerEvents : MonoBehaviour
    {
        public event ControllerInteractionEventHandler ButtonTwoPressed;

        public virtual void OnButtonTwoPressed(ControllerInteractionEventArgs e)
        {
            if (ButtonTwoPressed != null)
            {
                ButtonTwoPressed(this, e);
            }
        }
    }
}
