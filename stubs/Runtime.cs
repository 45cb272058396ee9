// Stand-in for Unity's runtime services: Time, Input, PlayerPrefs (kept in a file the host names), Resources,
// Application, Debug and SceneManager, only as the game calls them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { None, A, D, E, Q, S, W, Space, Escape, UpArrow, LeftArrow, RightArrow }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        internal static void Lift(KeyCode key) { if (held.Remove(key)) up.Add(key); }

        internal static void Clear(bool all = true)
        {
            if (all) held.Clear();
            down.Clear();
            up.Clear();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> data = new Dictionary<string, string>();

        /// <summary>The host's file for the store; null keeps it in memory only.</summary>
        public static string path;

        public static int GetInt(string key, int defaultValue = 0) { return data.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }

        public static void SetInt(string key, int value)
        {
            data[key] = value.ToString();
            // Each set rewrites the whole file at once, unlike Unity, which writes on Save or when
            // the application quits.
            Save();
        }

        public static void DeleteAll()
        {
            data.Clear();
            Save();
        }

        public static void Save()
        {
            if (path != null) File.WriteAllLines(path, data.Select(p => p.Key + "=" + p.Value));
        }

        public static void Load(string file)
        {
            path = file;
            data.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0) data[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }
    }

    public static class Resources
    {
        /// <summary>A Sprite named after the file when Resources/path.png is in the program's folder, else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            // Only sprites stored as png files load; Unity's Load returns assets of any type from
            // the project's Resources folders.
            if (systemTypeInstance != typeof(Sprite) || !File.Exists(file)) return null;
            return new Sprite { name = Path.GetFileName(path) };
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WindowsPlayer }

    public static class Application
    {
        public static string identifier = "com.example.ninjarunner";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>
        /// Only sets Engine.quitRequested, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.Load(sceneName); }
    }
}
