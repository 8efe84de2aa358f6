// Stand-in for the engine's device side (UnityEngine): input, screen, application, console and
// saved settings. The host program feeds the input for one frame at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        private static List<Touch> touches = new List<Touch>();
        private static KeyCode keyReleased;
        private static Vector2 lastTouch;

        public static int touchCount => touches.Count;
        public static Vector3 acceleration { get; private set; }

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyUp(KeyCode key) => key == keyReleased;

        /// <summary>Host: one finger at a screen point for the coming frame.</summary>
        public static void SimulateTouch(TouchPhase phase, Vector2 position)
        {
            touches.Add(new Touch { phase = phase, position = position, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : position - lastTouch });
            lastTouch = position;
        }

        /// <summary>Host: a key released in the coming frame.</summary>
        public static void SimulateKeyUp(KeyCode key) => keyReleased = key;

        /// <summary>Host: how the phone is tilted from now on.</summary>
        public static void SimulateTilt(float x) => acceleration = new Vector3(x, 0f, -1f);

        internal static void EndFrame()
        {
            touches.Clear();
            keyReleased = KeyCode.None;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 480f;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>The engine's check that a built player was not altered; no such build exists here.</summary>
        public static bool genuine => true;

        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);

        /// <summary>Saves the settings, as the engine does on quitting, and tells the host to stop.</summary>
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            PlayerPrefs.Save();
            Engine.quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    /// <summary>
    /// Settings kept in a file: PLAYERPREFS_PATH names it, else it lies in the local application
    /// data folder. Set* change memory; Save writes the file.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bowling", "playerprefs.json");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        private static string Get(string kind, string key) =>
            Values.TryGetValue(key, out string value) && value.StartsWith(kind) ? value.Substring(kind.Length) : null;

        public static int GetInt(string key) => int.TryParse(Get("i:", key), out int value) ? value : 0;
        public static float GetFloat(string key) => float.TryParse(Get("f:", key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f;
        public static string GetString(string key) => Get("s:", key) ?? string.Empty;

        public static void SetInt(string key, int value) => Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = "s:" + value;

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
