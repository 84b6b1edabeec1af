/*
 * Watches a pending room creation for a fixed time after the object is enabled and reports the
 * outcome through MessageModel and EventManager. OnEnable arms the countdown and Update drains it
 * each frame. Photon's success callback, its failure callback or the timeout, whichever comes
 * first, clears countDown so the timeout can no longer fire.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreatingRoomSystem : Photon.PunBehaviour
{
    public float timeOut = 10;
    private float timeLeft;
    private bool countDown;

    private void OnEnable()
    {
        // Each enable restarts the full window; with timeOut at 10 there are ten seconds from that
        // moment.
        timeLeft = timeOut;
        countDown = true;
    }

    private void Update()
    {
        if (countDown)
        {
            timeLeft -= Time.deltaTime;
            // Fires on the first frame that takes timeLeft to zero or below, and clearing
            // countDown first keeps later frames from firing again.
            if (timeLeft <= 0)
            {
                countDown = false;
                CreationTimedOut();
            }
        }
    }

    private void CreationTimedOut()
    {
        MessageModel.instance.SetButtonState(true);
        // The timeout and a Photon failure show the same message and raise the same events.
        MessageModel.instance.SetCurrentMessage("Failed to create room");
        EventManager.TriggerEvent("matchmakingMessageStatus", true);
        EventManager.TriggerEvent("matchmakingRoomCreationStatus", false);
        countDown = false;
    }

    public override void OnCreatedRoom()
    {
        base.OnCreatedRoom();
        EventManager.TriggerEvent("matchmakingRoomStatus", true);
        EventManager.TriggerEvent("matchmakingRoomCreationStatus", false);
        countDown = false;
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        base.OnPhotonCreateRoomFailed(codeAndMsg);
        MessageModel.instance.SetButtonState(true);
        MessageModel.instance.SetCurrentMessage("Failed to create room");
        EventManager.TriggerEvent("matchmakingMessageStatus", true);
        EventManager.TriggerEvent("matchmakingRoomCreationStatus", false);
        countDown = false;
    }
}
