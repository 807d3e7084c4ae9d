// Stand-in for Unity's platform services (Time, Input, PlayerPrefs, Application, Social, JsonUtility,
// AudioClip, AudioSource): the host feeds the input; prefs are saved to a file; sound is only recorded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static int frames;
        internal static float levelLoad;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => fixedDeltaTime;
        public static float time => frames * fixedDeltaTime;
        public static float timeSinceLevelLoad => time - levelLoad;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>One finger, fed by the host each frame.</summary>
    public static class Input
    {
        private static Vector2? touch;
        private static bool down, up;
        private static float mouseX;

        /// <summary>Host side: where the finger is this frame, or null once it is lifted. Moving it
        /// sets Mouse X to the change in x, in pixels, for this frame.</summary>
        public static void SetTouch(Vector2? position)
        {
            down = position.HasValue && !touch.HasValue;
            up = !position.HasValue && touch.HasValue;
            mouseX = position.HasValue && touch.HasValue ? position.Value.x - touch.Value.x : 0f;
            touch = position;
        }

        internal static void EndFrame()
        {
            down = up = false;
            mouseX = 0f;
        }

        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch { position = touch.Value };
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : 0f;
    }

    /// <summary>Saved to PlayerPrefs.json in Application.persistentDataPath on each change.</summary>
    public static class PlayerPrefs
    {
        private static string file;
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != file)
                {
                    file = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistentDataPath");

        public static void OpenURL(string url) => Console.WriteLine("Application: open " + url);
    }

    /// <summary>Sign-in stand-in: always signs in, and logs each reported score.</summary>
    public static class Social
    {
        public static SocialPlatforms.LocalUser localUser { get; } = new SocialPlatforms.LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Social: score " + score + " reported to " + board);
            callback(localUser.authenticated);
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public float volume = 1f;

        /// <summary>The clip played last.</summary>
        public AudioClip oneShot;

        public void PlayOneShot(AudioClip clip) => oneShot = clip;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("Social: signed in");
            callback(true);
        }
    }
}
