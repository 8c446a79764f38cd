// Stand-in for UnityEngine (not Unity): time, screen, application, input, debug, resources, yield
// instructions, scene management and the few components that only hold values (Animator, SpriteRenderer,
// Camera, colliders). Settings the host or a test chooses (Screen size, platform, data folder) are settable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "AudioGameHub");

        /// <summary>
        /// Only prints the URL with a "url " prefix, where Unity's opens it in the system's default
        /// handler.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("url " + url); }

        /// <summary>
        /// Only prints "quit" and sets Engine.QuitRequested, where a Unity player closes the
        /// application.
        /// </summary>
        public static void Quit()
        {
            Engine.Print("quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log " + message); }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        A = 97, C = 99, I = 105, L = 108, S = 115, U = 117, V = 118,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

    public static class Input
    {
        internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<KeyCode> toRelease = new List<KeyCode>();
        internal static bool mouseHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which gives the number of touches on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKeyDown(string name) { return down.Contains(FromName(name)); }

        /// <summary>
        /// Only button 0 is simulated here: buttons 1 and 2 always give false, where Unity reports
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        static KeyCode FromName(string name)
        {
            // Names are parsed as this enum's member names, ignoring case, and an unknown name
            // gives KeyCode.None and so false. Unity takes its own key names such as "up" and
            // throws ArgumentException for an unknown one.
            return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        }

        internal static void Reset()
        {
            pendingKeys.Clear(); down.Clear(); up.Clear(); toRelease.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }

        // A key pressed with Engine.PressKey is down on the next frame and released on the one after.
        internal static void BeginFrame()
        {
            foreach (var k in toRelease) up.Add(k);
            toRelease.Clear();
            foreach (var k in pendingKeys) { down.Add(k); toRelease.Add(k); }
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public static class Resources
    {
        /// <summary>The folder Resources.Load reads (by default Resources/ beside the assemblies).</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (path == null) return null;
            string key = Path.Combine(root, path);
            if (cache.TryGetValue(key, out var found)) return found;
            Object result = null;
            // Only .xml, .txt and .wav files under root are found, while Unity's Load also returns
            // other asset types such as sprites and prefabs.
            if (File.Exists(key + ".xml")) result = new TextAsset(File.ReadAllText(key + ".xml")) { name = Path.GetFileName(path) };
            else if (File.Exists(key + ".txt")) result = new TextAsset(File.ReadAllText(key + ".txt")) { name = Path.GetFileName(path) };
            else if (File.Exists(key + ".wav")) result = AudioClip.FromWav(key + ".wav");
            cache[key] = result;
            return result;
        }

        internal static void ClearCache() { cache.Clear(); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() { return text; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A clip of that length (the stand-in's clips hold no samples).</summary>
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }

        // Length = size of the data chunk / byte rate of the fmt chunk.
        internal static AudioClip FromWav(string file)
        {
            float length = 0;
            using (var r = new BinaryReader(File.OpenRead(file)))
            {
                int byteRate = 0;
                long dataSize = -1;
                if (r.BaseStream.Length >= 12 && Encoding.ASCII.GetString(r.ReadBytes(4)) == "RIFF")
                {
                    r.ReadInt32(); r.ReadBytes(4);
                    while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                    {
                        string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                        long size = r.ReadUInt32();
                        long next = r.BaseStream.Position + size + (size & 1);
                        if (id == "fmt ") { r.ReadInt16(); r.ReadInt16(); r.ReadInt32(); byteRate = r.ReadInt32(); }
                        else if (id == "data") { dataSize = size; break; }
                        r.BaseStream.Position = next;
                    }
                }
                if (byteRate > 0 && dataSize >= 0) length = (float)dataSize / byteRate;
            }
            return Create(Path.GetFileNameWithoutExtension(file), length);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame, waitTick;
        internal double resumeAt;
        internal long order;
        internal bool done;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal SceneManagement.LoadSceneMode mode;
        internal int frame;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }

    /// <summary>Takes the triggers and bools the scripts set; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The enabled camera tagged MainCamera; null if the scene has none.</summary>
        public static Camera main { get { return Engine.MainCamera(); } }
    }

    /// <summary>Only its sorting order: the stand-in's pointer reaches a canvas of a higher order first.</summary>
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
    }

    public struct RaycastHit2D
    {
    }

    public static class Physics2D
    {
        /// <summary>A hit for every live, enabled collider on the mask's layers whose position the circle covers on its way from origin.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            direction.Normalize();
            Vector2 end = origin + direction * distance;
            var hits = new List<RaycastHit2D>();
            // Each hit is an empty RaycastHit2D, so callers can count the hits but get no point,
            // distance or collider from them, unlike Unity's hits.
            foreach (var c in Engine.LiveComponents())
                if (c is Collider2D collider && collider.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0
                    && DistanceToSegment(c.transform.position, origin, end) <= radius)
                    hits.Add(new RaycastHit2D());
            return hits.ToArray();
        }

        static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float lengthSquared = Vector2.Dot(ab, ab);
            float t = lengthSquared == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / lengthSquared);
            return Vector2.Distance(p, a + ab * t);
        }
    }

    /// <summary>A collider at its object's position.</summary>
    public class Collider2D : Behaviour { }

    public class Collision2D
    {
    }

    public sealed class WWW
    {
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// LoadScene replaces the scene during the call, where Unity's SceneManager.LoadScene completes
    /// in the next frame.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>Loads at once: prints "scene NAME", drops the objects not kept by DontDestroyOnLoad, runs the builder;
        /// while an async load is held back (allowSceneActivation false) it waits behind it, as in Unity.</summary>
        public static void LoadScene(string sceneName) { if (Engine.LoadHeld) Engine.LoadSceneAsync(sceneName, LoadSceneMode.Single); else Engine.LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>Loads at the start of the frame after allowSceneActivation is (or stays) true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.LoadSceneAsync(sceneName, mode); }
    }
}

namespace UnityEngine.AI
{
    internal static class Placeholder { }
}
