/*
 * Shows a "joining room" status with its own timeout. Enabling it hides the close button and
 * starts counting down from timeToTry. A timeout or a Photon join failure swaps in the failure
 * text, shows the close button and gives it gamepad focus. A successful join hides the view.
 * RetryButton moves focus to the create-room button and closes the view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JoiningRoomView : Photon.PunBehaviour
{
    [Header("Retry Button")]
    public GameObject closeButton;

    [Header("Message textfield")]
    public Text messageTextfield;

    [Header("Create Room Button")]
    public GameObject createRoom;

    [Header("Delay before abort")]
    public float timeToTry = 10.0f;

    [Header("Join Message")]
    public string joinMessage = "Joining room";

    [Header("Failed Message")]
    public string failedMessage = "Failed to join room";

    private float timeLeft;
    private bool countdown = false;
    /// <summary>
    /// Looked up by object name in OnEnable, so a scene object named "EventSystem" must exist
    /// before this view is first enabled.
    /// </summary>
    private EventSystem eventSystem;

    private void OnEnable()
    {
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();

        messageTextfield.text = joinMessage;
        closeButton.SetActive(false);
        timeLeft = timeToTry;
        countdown = true;
    }

    void Update()
    {
        if (countdown)
        {
            timeLeft -= Time.deltaTime;
            // With timeToTry 10, the failure state appears on the first frame after 10 seconds
            // have passed without OnJoinedRoom.
            if (timeLeft <= 0)
            {
                messageTextfield.text = failedMessage;
                countdown = false;
                closeButton.SetActive(true);

                // The button is activated before it is selected, so gamepad navigation lands on
                // it.
                eventSystem.SetSelectedGameObject(closeButton);
            }
        }
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        countdown = false;
        gameObject.SetActive(false);
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        base.OnPhotonJoinRoomFailed(codeAndMsg);
        messageTextfield.text = failedMessage;
        countdown = false;
        closeButton.SetActive(true);

        eventSystem.SetSelectedGameObject(closeButton);
    }

    public void RetryButton()
    {
        // Focus moves to createRoom before this object deactivates, so the focus does not stay on
        // a button that is about to be hidden.
        eventSystem.SetSelectedGameObject(createRoom);
        gameObject.SetActive(false);
    }
}
