/*
 * An interactable valve that switches between open and closed on each use. On every use it reports
 * its colour and new state through the valve-turned event, shows a notification, plays the turning
 * sound and animation, and asks for the use indicator to refresh so the prompt switches between
 * opening and closing.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaterValveView : MonoBehaviour, IInteractable
{
	public WaterPuzzleController.VALVE_COLORS valveColor;
	public float interactionDistance;
	private bool isOpen;
	private Animator animator;

	public float GetInteractDistance()
	{
		return interactionDistance;
	}
    
    void Start()
    {
        animator = this.GetComponent<Animator>();
    }

	public string GetUseIndicator()
	{
		if (isOpen)
		{
			return "Close valve";
		}
		else
		{
			return "Open valve";
		}
	}

	public bool IsInteractable()
	{
		return true;
	}

	public void OnInteraction(int playerPhotonId)
	{
		// The open state lives only in this object; the controller learns of it only through the
		// event below.
		isOpen = !isOpen;

		EventManager.TriggerEvent( WaterEventTypes.VALVE_TURNED, new object [] { valveColor, isOpen } );
		EventManager.TriggerEvent("NOTIFICATION_DISPLAY_TEXT", new object [] {  "Valve " + (isOpen?"Opened":"Closed") });
		OneShotAudioManager.instance.PlaySound( SoundEffectTypes.instance.WATER_VALVE_TURNING, transform.position );

		if (isOpen)
		{
            animator.SetTrigger("Open");
		}
		else
		{
            animator.SetTrigger("Close");
        }

		EventManager.TriggerEvent("INTERACTION_UPDATE_USE_INDICATOR");
	}

	public void OnPointedAt()
	{}

	public void OnPointedAtLeave()
	{}
}
