// Stand-in for the rest of the Unity engine the scripts call (UnityEngine, UnityEngine.SceneManagement):
// renderers, animator and audio that only hold values, the log, saved values, JSON, WWW, remote
// settings, layers, touches, the camera and scene loading. Not Unity: nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Components here only hold the values scripts set, and services return fixed or local results
    /// where Unity would query the engine, device or network.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string trigger;

        public void SetTrigger(string name) { trigger = name; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
        public Vector3[] positions = new Vector3[3];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class ParticleSystem : Component
    {
        public float forceX;

        public ForceOverLifetimeModule forceOverLifetime { get { return new ForceOverLifetimeModule(this); } }

        public struct ForceOverLifetimeModule
        {
            readonly ParticleSystem system;

            internal ForceOverLifetimeModule(ParticleSystem system) { this.system = system; }

            public float xMultiplier { get { return system.forceX; } set { system.forceX = value; } }
        }
    }

    public class AnimationCurve
    {
        readonly List<Vector2> keys = new List<Vector2>();

        public int AddKey(float time, float value)
        {
            // Keys are appended in call order; Unity sorts them by time and returns the sorted
            // index, or -1 when a key already sits at that time.
            keys.Add(new Vector2(time, value));
            return keys.Count - 1;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Unity's PlayOneShot leaves the clip property alone; this stub stores the clip there.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { clip = oneShot; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer; }
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    /// <summary>Fetches the url when made: http and https with HttpClient, file:// from disk.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text;
        public string error;
        public bool isDone = true;

        /// <summary>
        /// The fetch finishes inside the constructor, so isDone is true at once; Unity's WWW
        /// downloads in the background.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                text = uri.IsFile ? File.ReadAllText(uri.LocalPath) : client.GetStringAsync(uri).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public static class RemoteSettings
    {
        /// <summary>
        /// Always gives the default; Unity returns the fetched value for a key it has.
        /// </summary>
        public static string GetString(string key, string defaultValue) { return defaultValue; }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "ArrowA", "ArrowB" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Set by the host: the touches of the frames to come.</summary>
        public static Touch[] touches = new Touch[0];
        public static bool simulateMouseWithTouches;

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720; Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    /// <summary>An orthographic view 20 units high, centred on the origin, over the fixed screen.</summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / 20f;
            return new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit, (position.y - Screen.height / 2f) / pixelsPerUnit, 0f);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = string.Empty, pending;

        /// <summary>Raised while a scene loads: the host builds that scene here.</summary>
        public static event Action<Scene> sceneLoaded;

        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            active = pending;
            pending = null;
            foreach (var go in Host.objects.Where(o => o.transform.parent == null && !o.kept).ToList())
            {
                Host.DestroyNow(go);
            }
            Host.Build(() => sceneLoaded?.Invoke(new Scene { name = active }));
        }
    }
}
