/*
 * Raises VR_MENU_TOGGLED each time button two is pressed on this object's VRTK_ControllerEvents;
 * Start attaches the handler.
 */
using UnityEngine;
using VRTK;

public class VR_InGameMenuActivator : MonoBehaviour
{
    public const string VR_MENU_TOGGLED = "VR_MENU_TOGGLED";

    void Start()
    {
        GetComponent<VRTK_ControllerEvents>().ButtonTwoPressed += OnMenuButtonClicked;
    }

    private void OnMenuButtonClicked(object sender, ControllerInteractionEventArgs e)
    {
        EventManager.TriggerEvent(VR_MENU_TOGGLED);
    }
}
