// Stand-in for the rest of the Unity engine the scripts touch: time, logging, PlayerPrefs kept in a
// file (setting PLAYERPREFS_PATH), Resources from the game's Resources folder, JsonUtility handed on
// to System.Text.Json, textures with real pixels, audio that only tracks play time, and plain
// camera, screen, physics, gizmos and asset bundles. AndroidJavaClass stands in for the Android
// shell, a device: each call is logged and answered with the type's default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR " + message); }
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.json"; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Loads Resources/&lt;path&gt;.* beside the program as a TextAsset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Only TextAsset can be loaded here, and any other type gives null, whereas Unity also
            // loads sprites, textures and other assets.
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json)
        {
            // As in Unity, the top level must be an object: a list is refused.
            if (json.TrimStart().StartsWith("[")) throw new ArgumentException("JSON must represent an object type.");
            // Public properties are filled here as well as fields, whereas Unity's JsonUtility
            // fills only serializable fields.
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This gives any camera found, whereas Unity gives the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); } }
    }

    public class Canvas : Behaviour { }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetInt(string name, int value) { properties[name] = value; }
    }

    public enum TextureFormat { ARGB32, RGBA32 }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        /// <summary>
        /// Out-of-range coordinates are always clamped here, whereas Unity clamps or repeats them
        /// by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }

        /// <summary>Bilinear sample at normalised (u, v), pixel centres at (i + 0.5) / size, edges clamped.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        /// <summary>
        /// Apply does nothing here, whereas Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored here, whereas Unity uses them to cut and place the
            // sprite.
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip is one second long here, whereas Unity gives the clip's real length.
        /// </summary>
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float startTime = float.NegativeInfinity;

        /// <summary>
        /// Play time is measured by the scaled Time.time, so a time scale of 0 keeps a clip playing
        /// for ever, whereas Unity's audio does not follow the time scale.
        /// </summary>
        public bool isPlaying { get { return clip != null && Time.time - startTime < clip.length; } }
        public void Play() { startTime = Time.time; }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// No force is applied here, whereas Unity adds it to the body in the physics step.
        /// </summary>
        public void AddForce(Vector3 force) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// The argument is ignored here, and only the bundle is marked destroyed.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public static class RectTransformUtility
    {
        /// <summary>The point relative to the rectangle's position; the camera is not used.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = (Vector3)screenPoint - rect.position;
            return true;
        }
    }

    public class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }
    }
}
