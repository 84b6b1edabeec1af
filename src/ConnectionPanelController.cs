/*
 * Panel that checks the Photon connection every two seconds while it is enabled and shows which
 * stage is missing: internet, master server or lobby. When the servers or the lobby are missing,
 * it asks PhotonConnectionTracker to connect. Once all three are present, it closes itself one
 * second later and moves UI selection to the start button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ConnectionPanelController : MonoBehaviour {

    public Text message;
    public GameObject closeButtonConnectPanel;
    public GameObject startGameButton;

    EventSystem eventSystem;

    private void Awake()
    {
        eventSystem = FindObjectOfType<EventSystem>();
    }

    private void OnEnable()
    {
        eventSystem.SetSelectedGameObject(closeButtonConnectPanel);
        message.text = "Establishing Connection";

        // CancelInvoke in OnDisable stops this loop, so closing the panel also ends the checks.
        InvokeRepeating("CheckConnectionState", 0f, 2f);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    void CheckConnectionState()
    {
        if (!PhotonConnectionTracker.instance.ConnectedToInternet())
        {
            message.text = "You are not connected to the internet, attempting to connect";
        }
        else if (!PhotonConnectionTracker.instance.ConnectedToMaster())
        {
            message.text = "You are not connected to the game servers, attempting to connect";
            PhotonConnectionTracker.instance.ConnectToServer();
        }
        else if (!PhotonConnectionTracker.instance.ConnectedToLobby())
        {
            message.text = "You are not connected to the game lobby, attempting to connect";
            PhotonConnectionTracker.instance.ConnectToServer();
        }
        else
        {
            message.text = "You are connected and ready to play";
            // When ClosePanel disables the object, OnDisable cancels the repeating check.
            Invoke("ClosePanel", 1);
        }
    }

    public void ClosePanel()
    {
        eventSystem.SetSelectedGameObject(startGameButton);
        gameObject.SetActive(false);
    }
}
