/*
 * Runs the password prompt. It clears the field on open, sends the typed text with CHECK_PASSWORD,
 * and listens for PASSWORD_INCORRECT only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordInputSystem : MonoBehaviour
{
    public InputField passwordInputField;

    private void OnEnable()
    {
        EventManager.StartListening(MatchmakingEventTypes.PASSWORD_INCORRECT, PasswordIncorrect);
        passwordInputField.text = string.Empty;
    }

    private void OnDisable()
    {
        EventManager.StopListening(MatchmakingEventTypes.PASSWORD_INCORRECT, PasswordIncorrect);
    }

    public void ConfirmPassword()
    {
        EventManager.TriggerEvent(MatchmakingEventTypes.CHECK_PASSWORD, passwordInputField.text);
    }

    /// <summary>
    /// Posts the error through the shared message panel and clears the field, so the next attempt
    /// starts empty.
    /// </summary>
    void PasswordIncorrect(object[] arg0)
    {
        MessageModel.instance.SetButtonState(true);
        MessageModel.instance.SetCurrentMessage("Password is incorrect");
        EventManager.TriggerEvent(MatchmakingEventTypes.MESSAGE_STATUS, true);
        passwordInputField.text = string.Empty;
    }
}
