// Stand-in for the engine's Time, Application, Debug, Ping, Screen, QualitySettings and Cursor: they
// keep the state the game sets and reads. Time moves with EngineHost's frames; Application.Quit ends
// the host's loop; Ping tests its address for real. Also the inspector attributes (Header, Space,
// Range, Tooltip), which mark fields and do nothing here.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return EngineHost.FrameTime; }
        }

        /// <summary>Seconds of game time since the start (the host's frames).</summary>
        public static float time
        {
            get { return (float)EngineHost.now; }
        }
    }

    public static class Application
    {
        /// <summary>The folder named by GAME_DATA_DIR, else one under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".escape-room-game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.quit = true;
        }

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        static void Write(object message)
        {
            EngineHost.log.Add(Convert.ToString(message));
            Console.WriteLine(message);
        }
    }

    /// <summary>Sends one echo request when made; done when the address answered within a second.</summary>
    public sealed class Ping
    {
        public Ping(string address)
        {
            try
            {
                using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                {
                    isDone = ping.Send(address, 1000).Status == System.Net.NetworkInformation.IPStatus.Success;
                }
            }
            catch (System.Net.NetworkInformation.PingException)
            {
                isDone = false;
            }
        }

        public bool isDone { get; private set; }
    }

    public static class Screen
    {
        public static bool fullScreen = true;

        /// <summary>A fixed window of 1920×1080 pixels.</summary>
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }

        static Screen()
        {
            EngineHost.resetting += () => fullScreen = true;
        }
    }

    public enum ShadowQuality
    {
        Disable,
        HardOnly,
        All
    }

    public enum AnisotropicFiltering
    {
        Disable,
        Enable,
        ForceEnable
    }

    public static class QualitySettings
    {
        public static int maxQueuedFrames;
        public static int masterTextureLimit;
        public static int vSyncCount;
        public static AnisotropicFiltering anisotropicFiltering;
        public static int antiAliasing;
        public static ShadowQuality shadows;

        static QualitySettings()
        {
            EngineHost.resetting += Defaults;
            Defaults();
        }

        static void Defaults()
        {
            maxQueuedFrames = 2;
            masterTextureLimit = 0;
            vSyncCount = 1;
            anisotropicFiltering = AnisotropicFiltering.Enable;
            antiAliasing = 0;
            shadows = ShadowQuality.All;
        }

        /// <summary>As in the engine, a level puts back its preset's values; here every level's preset
        /// is the defaults, as nothing draws.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            Defaults();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
        internal static Texture2D texture;

        /// <summary>Keeps the texture (read by EngineHost.cursorTexture); null is the system's arrow.</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
        }

        static Cursor()
        {
            EngineHost.resetting += () =>
            {
                lockState = CursorLockMode.None;
                visible = true;
                texture = null;
            };
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
