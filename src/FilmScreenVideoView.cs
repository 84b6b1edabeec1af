/*
 * Plays a film as a sequence of textures on a RawImage. A play event starts a coroutine that shows
 * each frame in turn, hides the screen at the end and raises the projector-stop event itself,
 * while a stop event halts it. The screen's enabled flag doubles as the is-playing flag, so play
 * requests during playback are ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FilmScreenVideoView : MonoBehaviour
{
    public RawImage videoScreen;
    public Texture2D[] imageSequence;
    public float fps;

    void Start()
    {
        EventManager.StartListening("CHESS_PUZZLE_PLAY_FILM_PROJECTOR", StartPlayback);
        EventManager.StartListening("CHESS_PUZZLE_STOP_FILM_PROJECTOR", StopPlayback);
        videoScreen.enabled = false;
    }

    void OnDestroy()
    {
        EventManager.StopListening("CHESS_PUZZLE_PLAY_FILM_PROJECTOR", StartPlayback);
        EventManager.StopListening("CHESS_PUZZLE_STOP_FILM_PROJECTOR", StopPlayback);
    }

    void StartPlayback(object[] arg0)
    {
        if (videoScreen.enabled)
            return;

        StartCoroutine("PlayImageSequence");
    }

    IEnumerator PlayImageSequence()
    {
        videoScreen.enabled = true;

        // frameTime is fps divided by 1000, so fps 40 gives 0.04 seconds per frame, and a larger
        // fps value gives slower playback.
        float frameTime = fps / 1000;

        for (int i = 0; i < imageSequence.Length; i++)
        {
            videoScreen.texture = imageSequence[i];
            yield return new WaitForSeconds(frameTime);
        }

        videoScreen.enabled = false;

        EventManager.TriggerEvent("CHESS_PUZZLE_STOP_FILM_PROJECTOR");
    }

    void StopPlayback(object[] arg0)
    {
        // Stopping halts the sequence and hides the screen, so a later play request starts it again.
        StopAllCoroutines();
        videoScreen.enabled = false;
    }
}
