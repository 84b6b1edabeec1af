/*
 * Holds the text and close-button state for the next message panel. Senders set them and then fire
 * MESSAGE_STATUS, and MessageSystem reads them when the panel is enabled. The first instance to
 * wake becomes the static instance, and any later instance destroys its own game object. The
 * string constants are message texts available to callers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MessageModel : MonoBehaviour
{
    public static MessageModel instance;

    public const string INVALID_ROOM_NAME = "Please enter a valid name";
    public const string NAME_ALREADY_USED = "Name is already used";
    public const string TOO_MANY_ROOMS_ACTIVE = "There are too many rooms active";
    public const string FAILED_TO_CREATE_ROOM = "Failed to create room";
    public const string PASSWORD_IS_INCORRECT = "Password is incorrect";
    public const string KICKED_BY_HOST = "You have been kicked by the host";
    public const string HOST_HAS_LEFT = "The host has left the game";
    public const string NO_MICROPHONE_CONNECTED = "You don't have a microphone connected";
    public const string LOOKING_FOR_GAME = "Looking for game";
    public const string FAILED_TO_JOIN_ROOM = "Failed to join room";
    public const string FAILED_TO_CONNECT_TO_STEAM = "Failed to connect to steam services";
    public const string CREATING_ROOM = "Creating Room";

    /// <summary>
    /// Starts true, and MessageSystem resets it to true whenever the panel closes, so a locked
    /// button lasts for only one message.
    /// </summary>
    private bool shouldButtonBeInteractable = true;
    private string currentMessage;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Runs even right after assignment; for the first instance this check is false, so only
        // duplicates are destroyed.
        if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public bool GetButtonStatus()
    {
        return shouldButtonBeInteractable;
    }

    public string GetCurrentMessage()
    {
        return currentMessage;
    }

    public void SetCurrentMessage(string text)
    {
        currentMessage = text;
    }

    public void SetButtonState(bool value)
    {
        shouldButtonBeInteractable = value;
    }
}
