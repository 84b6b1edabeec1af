using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scenes of the Scenes list, alone or through Photon.
/// </summary>
public class LoadingController
{
    /// <summary>
    /// Each value is the scene's build index.
    /// </summary>
    public enum Scenes
    {
        BOOT_SCENE = 0,
        INFO_SCENE = 1,
        MAIN_MENU = 2,
        OPTIONS_SCENE = 3,
        LOBBY_SCENE = 5,
        GAME_SCENE = 6,
        GAME_OVER = 7
    }

    public static void LoadScene(Scenes scene)
    {
        SceneManager.LoadScene((int)scene);
    }

    /// <summary>
    /// Loads through PhotonNetwork.LoadLevel, as the room's scene.
    /// </summary>
    public static void LoadSceneWithPhoton(Scenes scene)
    {
        PhotonNetwork.LoadLevel((int)scene);
    }
}
