/*
 * At start, sets the Photon player name to the Steam persona name. On every scene load, it sets
 * the Steam rich presence status to in-game for the game and game-over scenes, and to browsing the
 * menus for any other scene.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SteamUserStatusController : MonoBehaviour
{

    void Start()
    {
        PhotonNetwork.playerName = SteamFriends.GetPersonaName();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        if (scene.buildIndex != (int)LoadingController.Scenes.GAME_SCENE && scene.buildIndex != (int)LoadingController.Scenes.GAME_OVER)
        {
            SteamFriends.SetRichPresence("status", "Currently browsing the menus");
        } else
        {
            SteamFriends.SetRichPresence("status", "Currently ingame");
        }
    }
}
