/*
 * Wraps a VideoPlayer: playing loads the assigned clip if none is set and starts it, and stopping
 * halts it. The end callback raises the projector-stop event only for this object's own player.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Networking;
using UnityEngine.Video;

public class FilmScreenView : MonoBehaviour
{
    public VideoPlayer vp;
    public VideoClip vc;

    void Start()
    {
    }

    void OnDestroy()
    {
    }

    void OnFilmScreenPlay(object[] arg0)
    {
        PlayMovie();
    }

    void OnFilmScreenStop(object[] arg0)
    {
        StopMovie();
    }

    void StopMovie()
    {
        vp.Stop();
    }

    void PlayMovie()
    {
        if (vp.clip == null)
            vp.clip = vc;

        vp.Play();
    }

    void OnMovieEnded(VideoPlayer source)
    {
        if (vp != source)
            return;

        EventManager.TriggerEvent("CHESS_PUZZLE_STOP_FILM_PROJECTOR");
    }
}
