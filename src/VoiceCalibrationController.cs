/*
 * Runs a microphone test through Photon Voice with an on-screen countdown. When enabled, it
 * connects or joins a hidden room as needed; the Photon room callbacks then start the test, while
 * failures show a message and close the panel after two seconds. ShowFeedback sets the countdown
 * that Update runs down, and DisablePanel or CancelTest closes the panel, leaving the room only
 * outside the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VoiceCalibrationController : Photon.PunBehaviour {

    public int testInMS;
    public Text timer;
    public GameObject cancelButton;
    public GameObject calibrateButton;

    private string roomName;
    private float timeLeft;
    private float startTime;
    /// <summary>
    /// Set by ShowFeedback and cleared when the countdown runs out; Update only counts down while
    /// it is true.
    /// </summary>
    private bool isTesting = false;
    private EventSystem eventSystem;

    void OnEnable () {

        isTesting = false;
        timer.text = "Connecting To Servers To Run Test";
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        eventSystem.SetSelectedGameObject(cancelButton);

        // Without a connection the test waits for the lobby and room callbacks; outside a room it
        // makes a hidden one; in a room it starts at once.
        if(!PhotonNetwork.connected) {
            PhotonNetwork.autoJoinLobby = true;
            PhotonNetwork.ConnectUsingSettings("voiceTest");
        } else if (!PhotonNetwork.inRoom) {
            OnJoinedLobby();
        } else {
            RunTest();
        }
    }

    private void Update(){

        if(isTesting){
            timer.text = "Time Left: " + Mathf.Round (timeLeft);
            // Both fields drop together, so the shown value lags the countdown by one frame.
            timeLeft = startTime -= Time.deltaTime;

            if(timeLeft < 0){
                isTesting = false;
                timer.text = "Test Completed!";
            }
        }
    }

    public override void OnJoinedLobby() { 
        base.OnJoinedLobby();
        // Random.Range with ints excludes the upper bound, so names run from 0 to 9999999, and the
        // room is hidden from lobby listings.
        roomName = Random.Range(0, 10000000).ToString ();
        PhotonNetwork.CreateRoom(roomName, new RoomOptions() { IsVisible = false }, null);
    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause) { 

        base.OnFailedToConnectToPhoton(cause);
        timer.text = "Failed to connect to our Servers, aborting!";

        Invoke("DisablePanel", 2f);
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg) { 

        base.OnPhotonJoinRoomFailed(codeAndMsg);
        timer.text = "Failed to connect to our Servers, aborting!";

        Invoke("DisablePanel", 2f);
    }

    public override void OnJoinedRoom(){

        base.OnJoinedRoom();
        // Starts the test the same way as RunTest, once the hidden room has been created and
        // joined.
        PhotonVoiceCreator.instance.CreateVoiceAndRunTest(testInMS);
        StartCoroutine("ShowFeedback");
    }

    private void RunTest() {

        PhotonVoiceCreator.instance.CreateVoiceAndRunTest(testInMS);
        StartCoroutine("ShowFeedback");
    }

    IEnumerator ShowFeedback() {

        // testInMS is divided as an integer, so 5000 gives a 5 second countdown; the panel shows
        // completion after 6 seconds and closes half a second later.
        startTime = testInMS/1000;
        isTesting = true;

        yield return new WaitForSeconds (testInMS/1000 + 1f);
        timer.text = "Test Completed!";
        yield return new WaitForSeconds (.5f);

        //disable panel and leave room.
        DisablePanel ();
    }

    private void DisablePanel () {

        // Inside the game scene the current room is kept; elsewhere the room used for the test is
        // left.
        if(SceneManagerHelper.ActiveSceneBuildIndex != (int)LoadingController.Scenes.GAME_SCENE) {
            PhotonNetwork.LeaveRoom();
        }
        eventSystem.SetSelectedGameObject(calibrateButton);
        gameObject.SetActive (false);
    }

    public void CancelTest () {

        // Leaves the room only if one was joined or the countdown is running.
        if(PhotonNetwork.inRoom || isTesting) {
            if(SceneManagerHelper.ActiveSceneBuildIndex != (int)LoadingController.Scenes.GAME_SCENE) {
                PhotonNetwork.LeaveRoom();
            }
        }
        eventSystem.SetSelectedGameObject(calibrateButton);
        gameObject.SetActive (false);
    }
}
