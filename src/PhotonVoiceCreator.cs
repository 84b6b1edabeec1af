/*
 * Creates the networked voice object on joining a room, connects Photon Voice and runs
 * voice-detector calibration tests. Awake keeps a single instance and destroys later ones. Outside
 * GAME_SCENE a test creates a temporary voice object, calibrates it after 1 second and destroys it
 * once the test's duration has passed.
 */
using System.Collections;
using UnityEngine;

public class PhotonVoiceCreator : Photon.PunBehaviour
{
    GameObject photonVoice;

    public static PhotonVoiceCreator instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    public override void OnJoinedRoom()
    {
        base.OnJoinedRoom();
        
        InitializeVoice();
    }

    public void InitializeVoice()
    {
        // Created in group 0 and kept for calibration when the game scene is active.
        photonVoice = PhotonNetwork.Instantiate("PhotonVoicePrefab", Vector3.zero, Quaternion.identity, 0);

        ConnectToVoice();
    }

    public void ConnectToVoice()
    {
        PhotonVoiceNetwork.Connect();
    }

    void SetWalkieTalkiePickedUp()
    {
        // The constant's value is the event name PhotonVoiceController subscribes
        // SetWalkieTalkiePickedUp to.
        EventManager.TriggerEvent(PhotonVoiceEventTypes.SET_WALKIE_TALKIE_PICKEDUP);
    }

    public void CreateVoiceAndRunTest(int ms)
    {
        // Outside scene 6 a voice object of its own is spawned for the test and removed after it;
        // in scene 6 the existing one is calibrated.
        if (SceneManagerHelper.ActiveSceneBuildIndex != (int)LoadingController.Scenes.GAME_SCENE)
        {
            GameObject testVoice = PhotonNetwork.Instantiate("PhotonVoicePrefab", Vector3.zero, Quaternion.identity, 0);

            StartCoroutine(StartTestAndRemovePhotonVoiceOnComplete(testVoice, ms));
        }
        else
        {
            if (photonVoice != null)
            {
                photonVoice.GetComponent<PhotonVoiceRecorder>().VoiceDetectorCalibrate(ms);
            }
        }
    }

    IEnumerator StartTestAndRemovePhotonVoiceOnComplete(GameObject testVoice, int ms)
    {
        yield return new WaitForSeconds(1);

        // Leaving the room, as a cancelled test does, has removed it already.
        if (testVoice == null)
        {
            yield break;
        }
        testVoice.GetComponent<PhotonVoiceRecorder>().VoiceDetectorCalibrate(ms);

        // ms is converted to seconds, so 3000 waits 3 seconds before the object is removed.
        yield return new WaitForSeconds(ms / 1000f);

        if (testVoice != null)
        {
            PhotonNetwork.Destroy(testVoice);
        }
    }
}
