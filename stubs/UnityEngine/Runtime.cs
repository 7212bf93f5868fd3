// Stand-in for Unity's Time, Debug, Application, PlayerPrefs (a file under persistentDataPath),
// Input and KeyCode, and UnityEngine.SceneManagement. The host sets the settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public const float frameTime = 1f / 60f;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        internal static void Advance()
        {
            // Each frame here lasts exactly one sixtieth of a second, unlike Unity, where frame
            // times follow the real clock.
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
            unscaledTime += frameTime;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
        }
    }

    public static class Debug
    {
        /// <summary>A host setting: a development build.</summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogError(object message) { Log("Error: " + message); }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "truck-game");

        /// <summary>A host setting; PlayerPrefs and the save file live here.</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        /// <summary>A host setting.</summary>
        public static string bundleIdentifier { get; set; } = "com.example.trucks";

        public static void OpenURL(string url) { Engine.Print("OpenURL: " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                        {
                            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                        }
                    }
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode
    {
        None, Return, KeypadEnter, LeftArrow, RightArrow, M, T
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadSceneAsync(sceneName); }
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

        internal static void RaiseLoaded(Scene scene)
        {
            // The mode is always reported as Single here, whereas Unity passes the mode the scene
            // was loaded with.
            if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single);
        }

        internal static void ClearHandlers() { sceneLoaded = null; }
    }
}
