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

public class IngameNotificationController : MonoBehaviour {
}
