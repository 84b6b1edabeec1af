/*
 * Hides the crosshair image until the game-start event. After that, it animates whenever
 * LOOKING_AT_INTERACTABLE reports a change: forward through the sprite array when an interactable
 * comes into view, backward when it leaves. A new animation stops the one already running.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;

public class CrosshairManager : MonoBehaviour
{
    public Image crossHair;
    public Sprite[] crosshairSprites;
    private bool lookingAtSomething;

    void Start()
    {
        EventManager.StartListening(InteractionEventTypes.LOOKING_AT_INTERACTABLE, UpdateCrosshair);
        EventManager.StartListening("gameGameStarted", ActivateCrosshair);
        crossHair.enabled = false;
    }

    void OnDestroy()
    {
        EventManager.StopListening(InteractionEventTypes.LOOKING_AT_INTERACTABLE, UpdateCrosshair);
        EventManager.StopListening("gameGameStarted", ActivateCrosshair);
    }


    void ActivateCrosshair(object[] arg0)
    {
        crossHair.enabled = true;
    }

    void UpdateCrosshair(object[] state)
    {
        
        // state[0] is a bool, and a report of the same value as before is ignored so that repeated
        // reports do not restart the animation.
        if (lookingAtSomething == (bool)state[0]) return;
        
        lookingAtSomething = (bool)state[0];
        // The other direction's animation stops, so only one sets the sprites.
        StopAllCoroutines();
        if ((bool)state[0])
        {
            StartCoroutine("AnimateCrosshairIn");
        }
        else
        {
            StartCoroutine("AnimateCrosshairOut");
        }
    }

    IEnumerator AnimateCrosshairIn()
    {
        // Each step waits 0.01 s before swapping the sprite, so with 5 sprites the last one
        // appears after about 0.05 s at the earliest; WaitForSeconds cannot resume before the next
        // frame.
        for (int i = 0; i < crosshairSprites.Length; i++)
        {
            yield return new WaitForSeconds(0.01f);
            crossHair.sprite = crosshairSprites[i];
        }
    }

    IEnumerator AnimateCrosshairOut()
    {
        for (int i = crosshairSprites.Length - 1; i >= 0; i--)
        {
            yield return new WaitForSeconds(0.01f);
            crossHair.sprite = crosshairSprites[i];
        }
    }
}
