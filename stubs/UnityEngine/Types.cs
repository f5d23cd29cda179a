// Stand-in for the Unity engine: values, time, input, logging, quitting, PlayerPrefs (a JSON file),
// JsonUtility (System.Text.Json), Resources (files in Resources/ beside the program), CanvasGroup and
// AudioSource (no sound device: it only keeps its state).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);

        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);

        public static Color clear => new Color(0, 0, 0, 0);

        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public enum KeyCode
    {
        E,
        H,
        Escape
    }

    public static class Time
    {
        public static float deltaTime => Engine.Step;

        public static int frameCount => Engine.frame;
    }

    public static class Input
    {
        static KeyCode? keyDown;
        static bool mouseUp;

        internal static void Set(KeyCode? key, bool mouseButtonUp)
        {
            keyDown = key;
            mouseUp = mouseButtonUp;
        }

        public static bool GetKeyDown(KeyCode key) => keyDown == key;

        /// <summary>
        /// Only button 0 can ever report a release in this stub; Unity also tracks buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The max is excluded.</summary>
        public static int Range(int min, int max) => min >= max ? min : random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// This stub only raises quitting and never ends the program, unlike Unity's Quit, which
        /// stops the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Reset() => quitting = null;
    }

    public static class PlayerPrefs
    {
        static string filePath;
        static Dictionary<string, string> values;

        /// <summary>The file that holds the preferences; setting it drops what was read before.</summary>
        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values = null;
            }
        }

        static Dictionary<string, string> Values => values ??= File.Exists(filePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";

        /// <summary>
        /// Every SetString writes the file at once here, while Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllText(filePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Public fields and public properties are written here but private [SerializeField] fields
        /// are not; Unity's JsonUtility writes public and [SerializeField] fields and skips
        /// properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Resources
    {
        /// <summary>
        /// Only a Sprite backed by a .png gives a result in this stub; every other type gives null,
        /// unlike Unity, which loads any asset type under Resources.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            bool found = File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"));
            return found && typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite { name = path } : null;
        }
    }

    public class CanvasGroup : Component
    {
        [SerializeField] float _alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;

        public float alpha { get => _alpha; set => _alpha = Math.Clamp(value, 0, 1); }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        bool playing;
        bool paused;

        public bool isPlaying => playing;

        public void Play()
        {
            playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            paused = playing;
            playing = false;
        }

        public void UnPause()
        {
            playing = playing || paused;
            paused = false;
        }
    }
}
