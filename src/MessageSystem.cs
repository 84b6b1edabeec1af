/*
 * Shows the message stored in MessageModel. On enable it copies the text and button state, then
 * selects the close button after a short delay. Closing resets the button state and moves focus
 * back to the lobby button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MessageSystem : MonoBehaviour
{
    public Text messageText;
    public Button closeButton;
    public GameObject lobbyFirstSelectedButton;

    private void OnEnable()
    {
        messageText.text = MessageModel.instance.GetCurrentMessage();
        closeButton.interactable = MessageModel.instance.GetButtonStatus();

        // The half-second delay lets the panel's activation finish before the close button takes
        // focus.
        Invoke("SetSelectedButton", 0.5f);
    }

    private void SetSelectedButton()
    {
        GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(closeButton.gameObject);
    }

    /// <summary>
    /// Resetting here as well covers panels closed by other means than CloseMessagePanel.
    /// </summary>
    private void OnDisable()
    {
        MessageModel.instance.SetButtonState(true);
    }

    public void CloseMessagePanel()
    {
        MessageModel.instance.SetButtonState(true);
        GameObject.Find("EventSystem").GetComponent<EventSystem>().SetSelectedGameObject(lobbyFirstSelectedButton);
        gameObject.SetActive(false);
    }
}
