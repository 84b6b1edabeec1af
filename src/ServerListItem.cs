/*
 * Turns a clicked server-list row into a JOIN_ROOM event carrying its room name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerListItem : MonoBehaviour
{
    private Button serverItem;
    public string roomName;

    private void Awake()
    {
        serverItem = GetComponent<Button>();
        // The lambda reads roomName when the row is clicked, so the name that ServerList sets
        // after instantiation is the one sent.
        serverItem.onClick.AddListener(delegate () { JoinServer(roomName); });
    }

    void JoinServer(string name)
    {
        EventManager.TriggerEvent(MatchmakingEventTypes.JOIN_ROOM, name);
    }
}
