/*
 * Updates a UI label with the theater scene number each time the scene-start event fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TheaterSceneTextView : MonoBehaviour
{
    public Text sceneText;

    // Use this for initialization
    void Start()
    {
        EventManager.StartListening("THEATER_PUZZLE_START_THEATER_SCENE", OnSceneSwitch);
    }

    void OnDestroy() {
        EventManager.StopListening("THEATER_PUZZLE_START_THEATER_SCENE", OnSceneSwitch);
    }

    private void OnSceneSwitch(object[] arg0)
    {
        int index = (int)arg0[0];

        // The event index is zero-based, so index 0 shows as "Scene 1".
        sceneText.text = "Scene " + (1 + index);
    }
}
