// Stand-in for the engine's UnityEngine.SceneManagement: a scene is its build index; what it holds is
// said on the host side (EngineHost.SetScene). LoadScene loads on the next frame, as the engine does.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        readonly int index;

        internal Scene(int buildIndex)
        {
            index = buildIndex;
        }

        public int buildIndex
        {
            get { return index; }
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            EngineHost.resetting += () => sceneLoaded = null;
        }

        /// <summary>On the next frame, destroys what is not kept by DontDestroyOnLoad, builds the scene
        /// and raises sceneLoaded.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.LoadScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return EngineHost.activeScene;
        }

        internal static void RaiseSceneLoaded(Scene scene)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, LoadSceneMode.Single);
            }
        }
    }
}
