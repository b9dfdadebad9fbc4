// Stand-in for the Unity engine (UnityEngine): maths, time, input, screen, assets, audio and animation
// kept as plain values, JSON and files. Written from the game's calls, not from Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    /// <summary>Nothing in the game turns: a rotation is only handed on.</summary>
    public struct Quaternion
    {
        /// <summary>
        /// Identity here is the all-zero default, unlike Unity, where Quaternion.identity is (0, 0,
        /// 0, 1).
        /// </summary>
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear => new Color(0f, 0f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f, 1f);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector3 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public static class Mathf
    {
        internal static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Max(float a, float b) => a > b ? a : b;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>The upper bound is left out.</summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    /// <summary>A fixed step a frame; time is the sum of the frames run.</summary>
    public static class Time
    {
        internal static int frameCount;
        /// <summary>
        /// A fixed 1/60 s per frame, unlike Unity, where deltaTime is the real time the last frame
        /// took.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time => frameCount / 60f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the actual window or display size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>
    /// Only None and F8 exist here, while Unity's KeyCode lists every key.
    /// </summary>
    public enum KeyCode { None, F8 }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        internal static void Press(KeyCode key) => pressed.Add(key);

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
        }
    }

    /// <summary>One unit a pixel, the camera's position at the screen's centre.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// A plain pixel offset from the camera's position, with no projection, rotation or
        /// viewport size, unlike Unity's camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) =>
            new Vector3(position.x - transform.position.x + Screen.width / 2f, position.y - transform.position.y + Screen.height / 2f, position.z);
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class DefaultExecutionOrder : Attribute
    {
        public int order;
        public DefaultExecutionOrder(int order) => this.order = order;
    }

    public static class Application
    {
        /// <summary>The folder in PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath =>
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".taprpg")).FullName;
    }

    /// <summary>Public fields of serializable classes, enums as numbers, handed to System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Built on System.Text.Json with IncludeFields, so public properties are written too,
        /// which Unity's JsonUtility leaves out.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }

    /// <summary>Files under the game's Resources/ folder, copied beside the program; a name is the file name without its extension.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object, new() =>
            Array.Find(LoadAll<T>(Path.GetDirectoryName(path)), asset => asset.name == Path.GetFileName(path));

        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var all = new List<T>();
            foreach (var file in Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0])
                all.Add(Asset<T>(file));
            return all.ToArray();
        }

        static T Asset<T>(string file) where T : Object, new()
        {
            if (!loaded.TryGetValue(file, out var asset))
                loaded[file] = asset = new T { name = Path.GetFileNameWithoutExtension(file) };
            return (T)asset;
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => textureOffsets[name] = value;
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    /// <summary>No sound: what would be played is kept.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool playOnAwake = true, loop;
        [NonSerialized] public bool isPlaying;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] public List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// Play only raises isPlaying here; Unity would start the clip sounding.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    /// <summary>No animation: the triggers and parameters set are kept.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }
}
