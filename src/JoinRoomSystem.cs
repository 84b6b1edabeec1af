/*
 * Times out a direct room join. Enabling the object starts a countdown. A timeout or a Photon join
 * failure both post "Failed to join room" to the shared message panel, while a successful join
 * opens the room panel. Every outcome stops the countdown and deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoinRoomSystem : Photon.PunBehaviour
{
    public float timeOut = 10.0f;
    private float timeLeft;
    private bool countDown;

    private void OnEnable()
    {
        timeLeft = timeOut;
        countDown = true;
    }

    private void Update()
    {
        if(countDown)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0.0f)
            {
                countDown = false;
                JoinTimeOut();
            }
        }
    }

    /// <summary>
    /// The message text and button state are stored in MessageModel before MESSAGE_STATUS fires.
    /// The message panel reads them when it is enabled, so setting them afterwards would show stale
    /// text.
    /// </summary>
    private void JoinTimeOut()
    {
        MessageModel.instance.SetButtonState(true);
        MessageModel.instance.SetCurrentMessage("Failed to join room");
        EventManager.TriggerEvent(MatchmakingEventTypes.MESSAGE_STATUS, true);

        countDown = false;
        // Deactivating the object stops Update, so the timer cannot fire a second time.
        gameObject.SetActive(false);
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        base.OnPhotonJoinRoomFailed(codeAndMsg);

        MessageModel.instance.SetButtonState(true);
        MessageModel.instance.SetCurrentMessage("Failed to join room");
        EventManager.TriggerEvent(MatchmakingEventTypes.MESSAGE_STATUS, true);

        countDown = false;
        gameObject.SetActive(false);
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();

        EventManager.TriggerEvent(MatchmakingEventTypes.ROOM_STATUS, true);
        countDown = false;
        gameObject.SetActive(false);
    }
}
