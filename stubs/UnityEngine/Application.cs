// Stand-in for UnityEngine's Time, Screen, Application, SystemLanguage, Debug and Gizmos, and for
// UnityEngine.SceneManagement.SceneManager. Time is simulated: it advances by EngineHost.FrameStep.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)EngineHost.now;
        public static float deltaTime => EngineHost.FrameStep;
        public static float realtimeSinceStartup => time;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public enum SystemLanguage
    {
        English = 10, Vietnamese = 39, Unknown = 42
    }

    public static class Application
    {
        /// <summary>From LANG (e.g. vi_VN.UTF-8), else the current UI culture; read on every call.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG");
                if (string.IsNullOrEmpty(lang) || lang == "C" || lang.StartsWith("C.") || lang == "POSIX")
                    lang = CultureInfo.CurrentUICulture.Name;
                lang = lang.ToLowerInvariant();
                return lang.StartsWith("vi") ? SystemLanguage.Vietnamese : lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of this frame the scene's objects go and EngineHost.SceneBuilders[sceneName] builds the new one.</summary>
        public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;
    }
}
