// Stand-in for Unity 3.x's static services (not Unity's code): Time, Input, Screen, Application, PlayerPrefs,
// Resources, Debug, GUI, the iPhone keyboard, WWW, attributes and enums. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Supplies the static services the game reads. Time advances by the step the host passes each
    /// frame, and Input keeps touches, keys and buttons, which EndFrame ages after every frame.
    /// PlayerPrefs keep typed values in a JSON file that Flush writes after changes, and WWW sends
    /// real HTTP requests that a reader waits on.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27, Return = 13, Space = 32 }
    /// <summary>
    /// Acceleration takes the value 1 here, the same as Impulse, whereas Unity gives it 5.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationBlendMode { Blend, Additive }
    public enum iPhoneKeyboardType { Default }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    public sealed class Time
    {
        internal static float _deltaTime, _time, _realtime, _fixedDeltaTime = 0.02f;
        internal static int _frameCount;
        public static float deltaTime => _deltaTime;
        public static float time => _time;
        /// <summary>
        /// This grows by the host's frame step rather than by the wall clock, unlike Unity.
        /// </summary>
        public static float realtimeSinceStartup => _realtime;
        public static int frameCount => _frameCount;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get => _fixedDeltaTime; set => _fixedDeltaTime = value; }
        public static float maximumDeltaTime { get; set; } = 0.333f;
        internal static void Advance(float step)
        {
            _frameCount++;
            _realtime += step;
            _deltaTime = Math.Min(step, maximumDeltaTime) * timeScale;
            _time += _deltaTime;
        }
    }

    public struct Touch
    {
        internal int id;
        internal TouchPhase touchPhase;
        internal Vector2 pos, delta;
        public int fingerId => id;
        public TouchPhase phase => touchPhase;
        public Vector2 position => pos;
        public Vector2 deltaPosition => delta;
    }

    public sealed class Input
    {
        internal static List<Touch> current = new List<Touch>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
        public static Vector3 acceleration { get; internal set; } = new Vector3(0, 0, -1);
        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Count;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        // After a frame: ended touches go, the others stay where they are; keys pressed for one frame are let go.
        internal static void EndFrame()
        {
            current = current.Where(t => t.touchPhase != TouchPhase.Ended && t.touchPhase != TouchPhase.Canceled)
                .Select(t => { t.touchPhase = TouchPhase.Stationary; t.delta = Vector2.zero; return t; }).ToList();
            foreach (var k in keysDown) keys.Remove(k);
            keysDown.Clear();
            foreach (var b in buttonsDown.Where(b => !Engine.heldButtons.Contains(b))) buttons.Remove(b);
            buttonsDown.Clear();
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// A fixed size, whereas Unity reports the real screen.
        /// </summary>
        internal static int _width = 480, _height = 320;
        public static int width => _width;
        public static int height => _height;
        public static float sleepTimeout { get; set; }
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// Fixed strings, whereas Unity reports the actual device.
        /// </summary>
        public static string deviceModel { get; } = "iPhone3,1";
        public static string deviceUniqueIdentifier { get; } = "0123456789abcdef0123456789abcdef01234567";
    }

    public sealed class Application
    {
        public static bool isEditor => false;
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static void LoadLevel(int index) => Engine.pendingLevels.Add((index.ToString(), false, null));
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            var op = new AsyncOperation();
            Engine.pendingLevels.Add((levelName, true, op));
            return op;
        }
        /// <summary>
        /// These only record the request; no browser opens and the program does not quit, as it
        /// would in Unity.
        /// </summary>
        public static void OpenURL(string url) { Engine.openedUrls.Add(url); Engine.Report("OpenURL " + url); }
        public static void Quit() { Engine.quitRequested = true; Engine.Report("Application.Quit"); }
    }

    public sealed class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static Object Load(string path) => registered.TryGetValue(path, out var o) ? o : null;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var o = Load(path);
            if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        /// <summary>
        /// Nothing is unloaded here, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public sealed class Debug
    {
        public static void Log(object message) => Engine.Report(message?.ToString());
        public static void LogWarning(object message) => Engine.Report("Warning: " + message);
        public static void LogError(object message) => Engine.Report("Error: " + message);
    }

    // Kept in a file that outlives the program: Engine.prefsPath.
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == Engine.prefsPath) return values;
                values = new Dictionary<string, object>();
                loadedFrom = Engine.prefsPath;
                if (File.Exists(loadedFrom))
                    foreach (var (key, v) in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(loadedFrom)))
                        values[key] = v[0] == "int" ? int.Parse(v[1], Inv) : v[0] == "float" ? float.Parse(v[1], Inv) : (object)v[1];
                return values;
            }
        }
        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }
        static bool dirty;
        static void Save() => dirty = true;
        // Written once a frame, and when the host stops.
        internal static void Flush()
        {
            if (!dirty) return;
            dirty = false;
            var dir = Path.GetDirectoryName(Path.GetFullPath(loadedFrom));
            Directory.CreateDirectory(dir);
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values.ToDictionary(p => p.Key, p => p.Value switch
            {
                int i => new[] { "int", i.ToString(Inv) },
                float f => new[] { "float", f.ToString("R", Inv) },
                _ => new[] { "string", (string)p.Value },
            }), new JsonSerializerOptions { WriteIndented = true }));
        }
        internal static IEnumerable<KeyValuePair<string, object>> All() => Values.OrderBy(p => p.Key, StringComparer.Ordinal);

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
    }

    public sealed class GUIStyleState { public Color textColor { get; set; } }
    public sealed class GUIStyle
    {
        public Font font { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
    }
    public class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        public static GUISkin skin { get; set; }
        // As in Unity, the scroll position stays within the content.
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) =>
            new Vector2(Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width)), Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height)));
        public static void EndScrollView() { }
        /// <summary>
        /// The text is only recorded, and nothing is drawn.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public sealed class iPhoneKeyboard
    {
        internal static iPhoneKeyboard current;
        public string text { get; set; } = "";
        public bool active { get; set; } = true;
        public bool done { get; internal set; }
        public static bool visible => current != null && current.active && !current.done;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        /// <summary>
        /// The keyboard type and autocorrection are ignored, and no keyboard is shown.
        /// </summary>
        public static iPhoneKeyboard Open(string text, iPhoneKeyboardType keyboardType, bool autocorrection)
        {
            current = new iPhoneKeyboard { text = text ?? "" };
            Engine.Report("Keyboard opened");
            return current;
        }
    }

    public sealed class iPhoneUtils
    {
        internal static int vibrations;
        /// <summary>
        /// This counts instead of vibrating.
        /// </summary>
        public static void Vibrate() { vibrations++; Engine.Report("Vibrate"); }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    // Real HTTP through HttpClient, which honours the http_proxy setting.
    public sealed class WWW : IDisposable
    {
        internal static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(string text, string error)> request;
        string _text = "", _error;
        bool finished;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            request = Fetch(url, form);
        }
        static async Task<(string, string)> Fetch(string url, WWWForm form)
        {
            try
            {
                using var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                var body = await response.Content.ReadAsStringAsync();
                return response.IsSuccessStatusCode ? (body, null) : ("", ((int)response.StatusCode) + " " + response.ReasonPhrase);
            }
            catch (Exception e) { return ("", e.GetBaseException().Message); }
        }
        // The host's frames are not real time: a coroutine that yields a WWW waits for its answer.
        internal void WaitDone()
        {
            if (finished) return;
            (_text, _error) = request.Wait(TimeSpan.FromSeconds(15)) ? request.Result : ("", "timed out");
            finished = true;
        }
        public string text { get { WaitDone(); return _text; } }
        public string error { get { WaitDone(); return _error; } }
        public void Dispose() { }
    }
}
