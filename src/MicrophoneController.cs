/*
 * While in the game scene, watches the microphone device count; when it changes and at least one
 * device exists, hands the first device to Photon Voice and raises MICROPHONE_UPDATED.
 */
using UnityEngine;

public class MicrophoneController : MonoBehaviour {

    private string[] microphoneList;

    private void Awake() {

        if(SceneManagerHelper.ActiveSceneBuildIndex != (int)LoadingController.Scenes.GAME_SCENE) {
            // Turning the component off outside the game scene stops FixedUpdate there.
            enabled = false;
        }
        microphoneList = Microphone.devices;
    }

    private void FixedUpdate() {

        if(microphoneList.Length != Microphone.devices.Length) {
            microphoneList = Microphone.devices;

            if(microphoneList.Length > 0) {
                PhotonVoiceNetwork.MicrophoneDevice = microphoneList[0];
                EventManager.TriggerEvent(OptionEventTypes.MICROPHONE_UPDATED);
            }
        }
    }
}
