// The start: the engine's part only. Starts the game (GameScenes), runs the frame loop for the
// seconds given (5 by default; Steam's launch line, +connect_lobby <id>, may follow or stand alone)
// and prints the game's log as it goes.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds;
        seconds = args.Length > 0 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? seconds : 5f;
        SceneManager.sceneLoaded += (scene, mode) => Debug.Log("Scene loaded: " + (LoadingController.Scenes)scene.buildIndex);
        GameScenes.Start();
        EngineHost.Run(seconds);

        Console.WriteLine("After {0} s: scene {1}; Photon connected: {2}, in lobby: {3}; menu music playing: {4}",
            seconds, (LoadingController.Scenes)SceneManager.GetActiveScene().buildIndex,
            PhotonNetwork.connected, PhotonNetwork.insideLobby, MenuSoundManager.instance.menuMusicSource.isPlaying);
    }
}
