/*
 * On enable, a coroutine shows each configured outro line in turn with In and Out animator
 * triggers and per-line waits, then triggers the In animation on the title image's Animator.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PhotonView))]
public class EndingController : MonoBehaviour
{
    public Text outroText;
    public Animator outroTextAnimator;
    public OutroLinesModel textSequence;
    
    public Image gameTitle;

    void OnEnable()
    {
        // The coroutine is started by name, so this string must match the method's name exactly.
        StartCoroutine("ShowOutroTextSequence");
    }

    IEnumerator ShowOutroTextSequence()
    {
        for (int i = 0; i < textSequence.lines.Length; i++)
        {
            outroText.text = textSequence.lines[i].line;
            outroTextAnimator.SetTrigger("In");
            // delayFadeOut is the wait after In before Out fires; delayFadeIn is the wait after
            // Out before the next line appears.
            yield return new WaitForSeconds(textSequence.lines[i].delayFadeOut);
            outroTextAnimator.SetTrigger("Out");
            yield return new WaitForSeconds(textSequence.lines[i].delayFadeIn);
        }

        gameTitle.GetComponent<Animator>().SetTrigger("In");
    }

}
