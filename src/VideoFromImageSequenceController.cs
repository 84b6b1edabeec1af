/*
 * Plays a texture sequence on a RawImage as a flip-book, holding each frame for playbackSpeed
 * seconds, so larger values play more slowly.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class VideoFromImageSequenceController : MonoBehaviour 
{
    public RawImage display;
    public bool shouldLoop;
    public Texture[] imageSequence;
    public float playbackSpeed;

	// Use this for initialization
	void Start () 
	{
        StartCoroutine("VideoPlayback");
	}

    IEnumerator VideoPlayback ()
    {
        for (int i = 0; i < imageSequence.Length; i++)
        {
            display.texture = imageSequence[i];

            yield return new WaitForSeconds(playbackSpeed);

            if (i + 1 >= imageSequence.Length)
            {
                if (shouldLoop)
                {
                    // Setting i to -1 lets the loop's increment restart at frame 0; without
                    // looping, the last frame stays shown.
                    i = -1;
                }
            }
        }
    }
}
