// Stand-in for the Unity engine's services: time, pointer input, the orthographic camera, 2D
// physics parts, sprites, animators, sound (printed), saved preferences, JSON and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public static class Time
    {
        public static float deltaTime => Engine.current.deltaTime;
        public static float unscaledDeltaTime => Engine.current.unscaledDeltaTime;
        public static float timeSinceLevelLoad => Engine.current.timeSinceLevelLoad;

        public static float timeScale
        {
            get => Engine.current.timeScale;
            set => Engine.current.timeScale = value;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.current.pointer;

        /// <summary>
        /// The button number is ignored: every button reads the one pointer, unlike Unity, which
        /// tells buttons apart.
        /// </summary>
        public static bool GetMouseButton(int button) => Engine.current.held;

        public static bool GetMouseButtonDown(int button) => Engine.current.held && Engine.current.pressFrame == Engine.current.frame;
    }

    public class Camera : Behaviour
    {
        internal float orthographicSize = 5;
        internal int pixelWidth = 540, pixelHeight = 960;

        /// <summary>
        /// The first camera of the scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                // Any camera counts here, unlike Unity, where main is the first enabled camera
                // tagged MainCamera.
                foreach (GameObject o in Engine.current.Objects)
                    if (o.activeInHierarchy && o.GetComponent<Camera>() != null) return o.GetComponent<Camera>();
                return null;
            }
        }

        float UnitsPerPixel => orthographicSize * 2 / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + new Vector3((p.x - pixelWidth / 2f) * UnitsPerPixel, (p.y - pixelHeight / 2f) * UnitsPerPixel, 0);
        }

        internal bool Sees(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return Math.Abs(d.x) <= pixelWidth / 2f * UnitsPerPixel && Math.Abs(d.y) <= orthographicSize;
        }
    }

    public class Rigidbody2D : Component
    {
        public float angularVelocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>
    /// A circle whose offset turns with its transform.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;

        internal Vector2 Center => transform.position + (Vector3)Transform.Turn(offset, transform.angle);
    }

    public class Collision2D
    {
        public Collider2D collider;

        public Transform transform => collider.transform;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Vector2 size = new Vector2(1, 1);
        internal bool seen;
    }

    /// <summary>
    /// Shows the state last played. A clip's events (time, method) are called by name while the
    /// object is active, counted from its activation.
    /// </summary>
    public class Animator : Behaviour
    {
        public string state;
        public List<(float time, string method)> events = new List<(float, string)>();
        internal float clock;

        public void Play(string stateName) { state = stateName; }

        internal void Run(float dt)
        {
            float from = clock;
            clock += dt;
            foreach (var e in events)
                if (e.time >= from && e.time < clock && gameObject.activeInHierarchy) Engine.SendAll(gameObject, e.method);
        }
    }

    /// <summary>
    /// The speaker's stand-in: playing prints the sound's name and pitch.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public void Play()
        {
            Console.WriteLine("sound " + (name ?? gameObject.name) + " pitch " + pitch.ToString(CultureInfo.InvariantCulture));
        }
    }

    public static class AudioListener
    {
        public static float volume
        {
            get => Engine.current.volume;
            set => Engine.current.volume = value;
        }
    }

    /// <summary>
    /// Kept in a file in the data folder, so choices last between starts.
    /// </summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs");

        static Dictionary<string, int> Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();

        /// <summary>
        /// Prefs are read from the file again on every call and hold only ints, unlike Unity's,
        /// which keeps them in memory and also stores floats and strings.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Public fields and properties are written here, while Unity's JsonUtility writes public
        /// and [SerializeField] fields but no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Application
    {
        /// <summary>
        /// The user's data folder, or the folder PERSISTENT_DATA_PATH names.
        /// </summary>
        public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "earth-game")).FullName;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine(message); }
    }
}
