// Stand-in for Unity's time, input, screen, audio, PlayerPrefs (kept in a file), Application and
// SceneManager. The phone is absent: keys and scenes come from the host (StandIn.Host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static void Press(KeyCode key) { pressed.Add(key); }
        internal static void NextFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }
        internal static void Clear() { pressed.Clear(); down.Clear(); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Application
    {
        internal static bool quitRequested;
        /// <summary>From the GAME_DATA_PATH environment variable, else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "snake-arena");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Only prints the address; Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// Only prints and raises a flag that the host reads through QuitRequested, which stops
        /// Run; Unity closes the player and ignores the call in the editor.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); quitRequested = true; }
    }

    /// <summary>Kept in prefs.json under persistentDataPath: read at first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                string file = FilePath();
                values = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                    : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static string FilePath() { return Path.Combine(Application.persistentDataPath, "prefs.json"); }
        /// <summary>Writes what was loaded, as Unity does on quit, then forgets it.</summary>
        internal static void Quit()
        {
            if (values != null) Save();
            values = null;
        }
        internal static void Forget() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllText(FilePath(), JsonSerializer.Serialize(Values)); }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays for clipLength seconds; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool ignoreListenerVolume;
        public float clipLength = 1f;
        float playedAt = float.MinValue;
        internal int playCount;
        public bool isPlaying { get { return Time.time - playedAt < clipLength; } }
        /// <summary>
        /// Starts even when the source is disabled or its object is inactive; Unity refuses to play
        /// a disabled AudioSource.
        /// </summary>
        public void Play() { playedAt = Time.time; playCount++; }
        public void Stop() { playedAt = float.MinValue; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene = "GameScene";
        internal static Action<string> loader;
        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }
        public static void LoadScene(string sceneName)
        {
            if (loader != null) loader(sceneName);
            else Console.WriteLine("LoadScene: " + sceneName + " (no such scene here)");
        }
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>The host's side of the engine stand-in: frames, keys, teardown.</summary>
    public static class Host
    {
        public const float FrameTime = 1f / 30f;

        public static bool QuitRequested { get { return Application.quitRequested; } }
        public static string SceneName { get { return UnityEngine.SceneManagement.SceneManager.activeScene; } set { UnityEngine.SceneManagement.SceneManager.activeScene = value; } }
        public static Action<string> SceneLoader { set { UnityEngine.SceneManagement.SceneManager.loader = value; } }
        public static IReadOnlyList<GameObject> AllObjects { get { return Engine.AllObjects; } }

        public static void Step() { Engine.Frame(FrameTime); }

        /// <summary>Runs whole frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>Disables every object first (OnDisable), saves PlayerPrefs as a quit does, then forgets the scene.</summary>
        public static void Teardown()
        {
            foreach (var go in Engine.AllObjects.ToArray())
                if (go.transform.parent == null && go.activeSelf) go.SetActive(false);
            Engine.Clear();
            DG.Tweening.Core.TweenRunner.Clear();
            NativeDialog.Clear();
            Input.Clear();
            PlayerPrefs.Quit();
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1f;
            AudioListener.volume = 1f;
            Application.quitRequested = false;
        }
    }
}
