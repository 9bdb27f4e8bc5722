// Stand-in for Unity's runtime services: Time (simulated frames of 0.02 s), Input (set by the
// host), Debug, Application, Screen, Camera, Resources, PlayerPrefs (kept in PlayerPrefs.json),
// the renderers, AudioSource and the asset types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Each frame lasts a fixed 0.02 s here, unlike Unity, which measures the real time between
        /// frames.
        /// </summary>
        public static float unscaledDeltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime, time;
        /// <summary>
        /// Unity smooths this value over recent frames, but the stub returns deltaTime unchanged.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        internal static float fixedAccumulator;

        internal static void BeginFrame()
        {
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static bool down, up;
        /// <summary>
        /// Only button 0 can report a press, while Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>The host's touch: the button goes down now and up on the next frame.</summary>
        public static void Press(float x, float y) { mousePosition = new Vector3(x, y, 0); down = true; }
        internal static void EndFrame() { up = down; down = false; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Prints the link instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 7f;
        public Color backgroundColor;
        /// <summary>
        /// Only root objects are searched and the enabled flag is ignored, unlike Unity, which
        /// takes an enabled camera tagged MainCamera anywhere in the scene.
        /// </summary>
        public static Camera main => Scene.roots.Select(r => r.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * h, c.z + p.z);
        }
    }

    public class TextAsset : Object { public string text; }
    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException($"Could not create sprite ({rect.x}, {rect.y}, {rect.width}, {rect.height}) from a {texture.width}x{texture.height} texture.");
            return new Sprite { texture = texture, name = "downloaded " + texture.bytes.Length + " bytes" };
        }
    }
    public class AudioClip : Object { }
    public class Texture2D : Object
    {
        public byte[] bytes = new byte[0];
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes a PNG; the texture takes the picture's size from its header.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only a PNG header is read and no pixels are decoded, while Unity's LoadImage also
            // accepts JPG data.
            if (data.Length < 24) return false;
            bytes = data;
            width = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }
    public class Material { public Color color; }

    public class Renderer : Component { public bool enabled = true; public Material material = new Material(); }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class TextMesh : Component { public string text = ""; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() => Console.WriteLine("[sound] " + clip?.name);
        public void PlayOneShot(AudioClip c) => Console.WriteLine("[sound] " + c?.name);
        public void Stop() { }
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            // A Sprite or AudioClip comes back even when no file exists, unlike Unity, which gives
            // null for a missing asset.
            if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileName(path) };
            if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
            if (type == typeof(TextAsset))
                foreach (string ext in new[] { ".json", ".txt" })
                    if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
            if (type == typeof(GameObject) && File.Exists(file + ".prefab"))
            {
                if (!prefabs.TryGetValue(path, out var go))
                    prefabs[path] = go = Prefab.Build(File.ReadAllText(file + ".prefab"), Path.GetFileName(path));
                return go;
            }
            return null;
        }

        /// <summary>The text assets of a folder, in name order (natural: level2 before level10).</summary>
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            string dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(Path.GetFileNameWithoutExtension).Distinct()
                .OrderBy(n => n.Length).ThenBy(n => n, StringComparer.Ordinal)
                .Select(n => Load<T>(folder + "/" + n)).Where(a => a != null).ToArray();
        }
    }

    public static class PlayerPrefs
    {
        public static string FilePath = "PlayerPrefs.json";
        static Dictionary<string, JsonElement> data;

        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return data;
            }
        }

        static void Set(string key, object value)
        {
            // Every set writes the file at once, whereas Unity keeps changes in memory until Save
            // or quit.
            Data[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static string GetString(string key) => Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
        public static int GetInt(string key) => Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }
}
