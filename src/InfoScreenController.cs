/*
 * Stays on the current scene for screenDuration seconds after Start, then asks LoadingController
 * to load nextScene.
 */
using System.Collections;
using UnityEngine;

public class InfoScreenController : MonoBehaviour
{

    public float screenDuration;
    public LoadingController.Scenes nextScene;

    private void Start()
    {
        StartCoroutine(GoToNextScene());
    }

    IEnumerator GoToNextScene()
    {
        yield return new WaitForSeconds(screenDuration);
        LoadingController.LoadScene(nextScene);
    }
}
