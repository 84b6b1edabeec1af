/*
 * Builds the lobby's room list. Each enable waits two seconds and then fires REFRESH_SERVER_LIST.
 * The rebuild in PopulateServerList destroys the old rows and adds one row per listed room,
 * filling in name, player count, language, open/locked state and password icon. If no rows result,
 * "No Games Found!" appears five seconds later unless another refresh cancels it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ServerList : MonoBehaviour
{
    public Transform panel;
    public GameObject serverObject;
    public Text serverListStatus;

    /// <summary>
    /// Owns the row objects created here, so each refresh can destroy them.
    /// </summary>
    private List<GameObject> serverList;
    private EventSystem eventSystem;

    void Start()
    {
        eventSystem = FindObjectOfType<EventSystem>();
        EventManager.StartListening(MatchmakingEventTypes.REFRESH_SERVER_LIST, PopulateServerList);
    }

    void OnDestroy()
    {
        EventManager.StopListening(MatchmakingEventTypes.REFRESH_SERVER_LIST, PopulateServerList);
    }

    public void OnEnable()
    {
        if (serverList == null)
            serverList = new List<GameObject>();

        // The listener is registered in Start, which on first enable runs after OnEnable. The
        // two-second wait means the event is fired only after registration.
        StartCoroutine("WaitForServerList");
    }

    IEnumerator WaitForServerList()
    {
        serverListStatus.text = "Searching for Games!";
        yield return new WaitForSeconds(2.0f);
        EventManager.TriggerEvent(MatchmakingEventTypes.REFRESH_SERVER_LIST);
    }

    public void OnDisable()
    {
        // Cancels a pending DisplayNoGameFound, so a hidden list does not change its status text.
        CancelInvoke();
    }

    public void PopulateServerList(object[] arg0)
    {
        // The content height is reset to zero and then grown by 77 for each row added.
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(panel.GetComponent<RectTransform>().sizeDelta.x, 0.0f);
        serverListStatus.text = "Searching for Games!";
        // Cancelled first so that a "No Games Found!" pending from an earlier refresh cannot
        // overwrite this one.
        CancelInvoke("DisplayNoGameFound");

        int roomCounter = 0;
        RoomInfo[] rooms = PhotonNetwork.GetRoomList();

        for(int i = 0; i < serverList.Count; i++)
        {
            Destroy(serverList[i]);
        }

        serverList.Clear();

        if (rooms != null)
        {
            for (roomCounter = 0; roomCounter < rooms.Length; roomCounter++)
            {
                // A room is skipped only when it is both closed and invisible. A closed but
                // visible room is listed as "Locked".
                if (!rooms[roomCounter].open && !rooms[roomCounter].visible)
                    continue;

                GameObject obj = Instantiate(serverObject);
                serverList.Add(obj);

                obj.transform.SetParent(panel, false);
                obj.transform.Find("ServerText").GetComponent<Text>().text = rooms[roomCounter].name;

                obj.transform.Find("PlayerText").GetComponent<Text>().text = rooms[roomCounter].playerCount + "/" + rooms[roomCounter].maxPlayers;

                obj.transform.Find("Language").GetComponent<Text>().text = (rooms[roomCounter].customProperties["language"] != null ? rooms[roomCounter].customProperties["language"].ToString() : string.Empty);

                obj.transform.Find("HostName").GetComponent<Text>().text = rooms[roomCounter].open ? "Open" : "Locked";
                obj.transform.Find("Password").GetComponent<Image>().enabled = (string)rooms[roomCounter].customProperties["password"] != string.Empty;

                obj.GetComponent<ServerListItem>().roomName = rooms[roomCounter].name;

                // The row position follows the room's index in the Photon list, so the room at
                // index 2 sits at y = -156.
                obj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0.0f, roomCounter * -78, 0.0f);
                panel.GetComponent<RectTransform>().sizeDelta = new Vector2(panel.GetComponent<RectTransform>().sizeDelta.x, panel.GetComponent<RectTransform>().sizeDelta.y + 77);
                serverListStatus.text = string.Empty;
            }

            // With a null room list this block is skipped, so neither rows nor the delayed message
            // appear.
            if(serverList.Count == 0)
            {
                Invoke("DisplayNoGameFound", 5.0f);
            }
        }
    }

    void DisplayNoGameFound()
    {
        serverListStatus.text = "No Games Found!";
    }
}
