// Stand-in for the Unity engine's runtime services and plain components: Time, Debug, PlayerPrefs,
// Application, Screen, Input, Camera, Animator, audio, particles, sprites and 2D colliders. Only the
// members that the game's scripts call, plus the few that the host sets (marked "host").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The length of the frame that the host runs.</summary>
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    /// <summary>Whole-number preferences; Save writes them to the file the host names, and nowhere when none is named.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string filePath;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            if (filePath != null)
                File.WriteAllLines(filePath, values.Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>host: reads the save file, if there is one, and saves to it from now on.</summary>
        public static void Load(string path)
        {
            filePath = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int split = line.LastIndexOf('=');
                if (split > 0) values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
            }
        }

        internal static void Clear()
        {
            values.Clear();
            filePath = null;
        }
    }

    public enum RuntimePlatform { Android }

    public enum SystemLanguage { English, Korean }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        /// <summary>Asks the host to stop; it sends OnApplicationQuit and saves first.</summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int height => 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum TouchPhase { Began, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public Vector2 position;
        public int fingerId;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>host: set with the drag command.</summary>
        public static Vector3 mousePosition;
        /// <summary>host: set as the device's acceleration.</summary>
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>host: fingers held at these screen points from now on; none lifts them.</summary>
        public static void SetTouches(params Vector2[] points)
        {
            touches = points.Select((p, i) => new Touch { position = p, fingerId = i, phase = TouchPhase.Began }).ToArray();
        }

        /// <summary>host: GetKeyDown(key) is true for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            keysDown.Clear();
            for (int i = 0; i < touches.Length; i++) touches[i].phase = TouchPhase.Stationary;
        }

        internal static void Reset()
        {
            keysDown.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }

    public enum TransparencySortMode { Default, Orthographic }

    /// <summary>Screen and world points are the same points in the stand-in.</summary>
    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode;

        public static Camera main => Engine.Components.OfType<Camera>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    /// <summary>Records the state it plays; a state given an end event sends that message once the clip has played.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, (string message, float length)> endEvents = new Dictionary<string, (string, float)>();
        string pendingMessage;
        double endsAt;

        /// <summary>The last state played.</summary>
        public string state { get; private set; }

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            pendingMessage = null;
            if (endEvents.TryGetValue(stateName, out var end))
            {
                pendingMessage = end.message;
                endsAt = Engine.now + end.length * (1f - normalizedTime);
            }
        }

        /// <summary>host: the scene's animation event at the end of a state's clip.</summary>
        public void AddEndEvent(string stateName, string message, float length) => endEvents[stateName] = (message, length);

        internal void Tick()
        {
            if (pendingMessage == null || Engine.now + 1e-6 < endsAt) return;
            string message = pendingMessage;
            pendingMessage = null;
            gameObject.SendMessage(message);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool emissionEnabled = true;
        public int emitted;

        public EmissionModule emission => new EmissionModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => emitted += count;

        /// <summary>A handle: setting enabled writes through to the system.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    /// <summary>A circle of this radius around the object's position.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public enum TextAnchor { MiddleLeft, MiddleCenter }
}
