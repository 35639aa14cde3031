// Stand-in for the rest of the Unity engine that the scripts call, not Unity's code: time,
// PlayerPrefs (kept in a file), application, log, audio, camera, sprites, the leaderboard,
// scene loading and UI text and buttons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>Scaled; 0.02 inside FixedUpdate.</summary>
        public static float deltaTime => Engine.deltaTime;
        public static float fixedDeltaTime => Engine.step;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>Kept in the file that PLAYERPREFS_FILE names (playerprefs.txt by default), so the next start remembers them.</summary>
    public static class PlayerPrefs
    {
        static string engineFile = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        static Dictionary<string, int> values;

        internal static Dictionary<string, int> engineValues => values ??= File.Exists(engineFile)
            ? File.ReadAllLines(engineFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        /// <summary>Reads the preferences from this file, as a new start of the program does.</summary>
        internal static void EngineLoad(string file)
        {
            engineFile = file;
            values = null;
        }

        public static int GetInt(string key) => engineValues.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            engineValues[key] = value;
            EngineSave();
        }

        public static void DeleteAll()
        {
            engineValues.Clear();
            EngineSave();
        }

        static void EngineSave() => File.WriteAllLines(engineFile, engineValues.Select(p => p.Key + "=" + p.Value));
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static bool engineQuit;

        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit() => engineQuit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AudioSource : Behaviour
    {
        internal static Dictionary<string, int> enginePlayed = new Dictionary<string, int>();

        public float pitch = 1;

        public void Play() => enginePlayed[name] = enginePlayed.GetValueOrDefault(name) + 1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    /// <summary>Keeps the latest score per leaderboard and answers success.</summary>
    public static class Social
    {
        internal static Dictionary<string, long> engineScores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            engineScores[board] = score;
            callback(true);
        }
    }
}

namespace UnityEngine.SocialPlatforms { }

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
