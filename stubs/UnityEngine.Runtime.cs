// Stand-in for Unity's runtime services: Time (simulated, 0.02 s a frame), Input (keys the host
// presses), Application, Screen, Debug (to standard error), Random (seeded anew at each start),
// Resources (src/Resources: text, plain-form prefabs, blank art), coroutines, audio, cameras,
// canvases and physics (there is no 3D physics here: a raycast finds nothing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float fixedTime { get { return time; } }
        public static float deltaTime { get { return Engine.FrameSeconds; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt) { frameCount++; time = (float)(frameCount * (double)dt); }
        internal static void Reset() { time = 0; frameCount = 0; }
    }

    public enum KeyCode { None = 0, Escape = 27, Mouse0 = 323 }

    public static class Input
    {
        static readonly HashSet<KeyCode> next = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        /// <summary>The host presses a key: it is down for the next frame.</summary>
        public static void Press(KeyCode key) { next.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return false; }

        internal static void BeginFrame() { down.Clear(); down.UnionWith(next); next.Clear(); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { next.Clear(); down.Clear(); }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static class Application
    {
        static string dataFolder;

        /// <summary>The save folder: set by the host or a test; save/ in the working folder by default.</summary>
        public static string persistentDataPath
        {
            get
            {
                string folder = dataFolder ?? Path.GetFullPath("save");
                Directory.CreateDirectory(folder);
                return folder;
            }
            set { dataFolder = value; }
        }

        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        /// <summary>Ends the host after the current command or frame.</summary>
        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.QuitRequested = true;
            Engine.SendApplicationQuit();
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen { public static int sleepTimeout { get; set; } }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        internal static void LogException(string where, Exception e) { Console.Error.WriteLine("Exception in " + where + ": " + e); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float value { get { return (float)random.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (max - min) * value; }

        internal static void Reset() { random = new System.Random(); }
    }

    // ------------------------------------------------------------------ assets

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>A .txt or .csv file is a TextAsset, a .prefab a prefab asset; a Sprite,
        /// Texture or AudioClip asked for by type is a blank placeholder named after its path, and
        /// so is art loaded without a type (a Texture2D, as Unity answers the texture there: cast
        /// to another type, such as an AudioClip, it is null). Anything else missing is null.</summary>
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Engine.ResourcesFolder, path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".txt", ".csv" })
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                if (!prefabs.TryGetValue(path, out GameObject asset))
                    prefabs[path] = asset = Prefab.Build(Prefab.Parse(File.ReadAllText(file + ".prefab")), Path.GetFileName(path), true, null);
                return asset;
            }
            if (type == typeof(Sprite)) return new Sprite { name = path };
            if (type == typeof(Texture) || type == typeof(Texture2D) || type == typeof(Object)) return new Texture2D { name = path };
            if (type == typeof(AudioClip)) return new AudioClip { name = path };
            return null;
        }

        public static void UnloadAsset(Object asset) { }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Reset() { prefabs.Clear(); }
    }

    public class AsyncOperation { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction { }

    // ------------------------------------------------------------------ components

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        /// <summary>There is no camera tagged MainCamera here.</summary>
        public static Camera main { get { return null; } }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
    }

    public class Canvas : Behaviour { public Camera worldCamera { get; set; } }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }

    public class Collider : Component { }

    public struct Ray { }

    public struct RaycastHit { public Collider collider { get { return null; } } }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen and world share one plane here.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0);
            return true;
        }
    }
}
