/*
 * Singleton that tracks whether HUD text is showing. ShowTextOnHud sets the flag for a number of
 * seconds through a coroutine and stops any earlier coroutine first. ShowInteractionText sets the
 * flag with no time limit, and it stays set until HideInteractionText clears it.
 */
using System.Collections;
using UnityEngine;

public class HudTextController : MonoBehaviour
{
    public static HudTextController instance;

    private bool showingText;
    private Coroutine currentCoroutine;

    private void Awake()
    {
        // The first instance to wake becomes the shared one, and any later copy destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
    }

    public void ShowTextOnHud(string textToDisplay, int timeToDisplay)
    {
        if (showingText)
        {
            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
            showingText = false;
        }
        currentCoroutine = StartCoroutine(ShowAndRemoveText(textToDisplay, timeToDisplay));
    }

    IEnumerator ShowAndRemoveText(string textToDisplay, int timeToDisplay)
    {
        showingText = true;
        yield return new WaitForSeconds(timeToDisplay);
        showingText = false;
    }

    public void ShowInteractionText(string textToDisplay)
    {
        if (showingText)
        {
            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
            showingText = false;
        }
        showingText = true;
    }

    public void HideInteractionText()
    {
        showingText = false;
    }
}
