using UnityEngine;
using Photon;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Values are PREFIX plus the member name. Listeners compare full strings.
/// </summary>
public class NotificationEventTypes {

    const string PREFIX = "NOTIFICATION_";

    public const string DISPLAY_TEXT = "NOTIFICATION_DISPLAY_TEXT";
    public const string REMOVE_TEXT = "NOTIFICATION_REMOVE_TEXT";
}
/// <summary>
/// Messages shown before returning to the menu.
/// </summary>
public class NotificationText {
    public const string PARTNER_DISCONNECTED = "Your partner left, returning to menu";
    public const string DISCONNECTED = "Disconnected from server, returning to menu";
}

/// <summary>
/// Shows each notice as a copy of the prefab under the panel, until the copy's view asks to be
/// removed.
/// </summary>
public class IngameNotificationController : UnityEngine.MonoBehaviour {

    public Transform panel;
    public GameObject prefab;

    void Start()
    {
        EventManager.StartListening(NotificationEventTypes.DISPLAY_TEXT, DisplayText);
        EventManager.StartListening(NotificationEventTypes.REMOVE_TEXT, RemoveText);
    }

    void OnDestroy()
    {
        EventManager.StopListening(NotificationEventTypes.DISPLAY_TEXT, DisplayText);
        EventManager.StopListening(NotificationEventTypes.REMOVE_TEXT, RemoveText);
    }

    /// <summary>
    /// args[0] is the text to show.
    /// </summary>
    void DisplayText(object[] args)
    {
        GameObject notification = Instantiate(prefab);
        notification.transform.SetParent(panel, false);
        notification.GetComponent<Text>().text = (string)args[0];
    }

    /// <summary>
    /// args[0] is the NotificationTextView whose copy goes.
    /// </summary>
    void RemoveText(object[] args)
    {
        Destroy(((NotificationTextView)args[0]).gameObject);
    }
}
