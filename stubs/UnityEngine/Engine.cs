// NOT Unity's API: the host's handle on the stand-in. It registers level builders and resources, feeds input,
// sets the device (screen, platform), steps frames and reports what the game logs, opens and quits.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameStep = 1 / 30f;
        public static string prefsPath = Environment.GetEnvironmentVariable("LANESPLITTER_PREFS")
            ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".lanesplitter", "prefs.json");
        public static Action<string> log = Console.WriteLine;
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quitRequested;
        public static string loadedLevel = "";
        internal static readonly HashSet<string> heldButtons = new HashSet<string>();
        internal static readonly List<(string level, bool additive, AsyncOperation op)> pendingLevels = new List<(string, bool, AsyncOperation)>();
        static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();

        internal static void Report(string line)
        {
            log?.Invoke(line);
        }

        // ---- levels and resources ----
        public static void RegisterLevel(string nameOrIndex, Action build) => levels[nameOrIndex] = build;
        public static void RegisterResource(string path, Object asset) => Resources.registered[path] = asset;

        // Forget everything (a new program run): objects, time, input, resources, loaded prefs.
        public static void Reset()
        {
            Runtime.Clear();
            Resources.registered.Clear();
            Time._time = Time._realtime = 0; Time._frameCount = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            Input.current.Clear(); Input.keys.Clear(); Input.keysDown.Clear(); Input.buttons.Clear(); Input.buttonsDown.Clear(); heldButtons.Clear(); Input.acceleration = new Vector3(0, 0, -1);
            AudioListener.volume = 1;
            pendingLevels.Clear(); openedUrls.Clear();
            quitRequested = false; loadedLevel = "";
            iPhoneKeyboard.current = null;
            Physics.gravity = new Vector3(0, -9.81f, 0);
        }

        public static void LoadLevel(string nameOrIndex)
        {
            pendingLevels.Add((nameOrIndex, false, null));
            LoadPending();
        }

        static void LoadPending()
        {
            while (pendingLevels.Count > 0)
            {
                var (level, additive, op) = pendingLevels[0];
                pendingLevels.RemoveAt(0);
                if (!levels.TryGetValue(level, out var build)) { Report("Error: level '" + level + "' is not in the build"); continue; }
                if (!additive) { Runtime.UnloadScene(); loadedLevel = level; }
                Report("Loaded level " + level + (additive ? " (additive)" : ""));
                Runtime.Build(build);
                if (op != null) op.isDone = true;
            }
        }

        public static void Step()
        {
            Runtime.Frame(frameStep);
            // Prefs are flushed after every frame, where Unity writes them only on quit or on
            // PlayerPrefs.Save.
            PlayerPrefs.Flush();
            LoadPending();
        }

        public static void Run(float seconds)
        {
            // One second at the default 1/30 s step gives 30 frames, and any time shorter than
            // half a step still gives one frame; a quit request stops the loop early.
            int frames = Mathf.Max(1, (int)Math.Round(seconds / frameStep));
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }

        public static void Flush() => PlayerPrefs.Flush();

        // ---- building objects ----
        public static GameObject Prefab(GameObject template)
        {
            foreach (var t in template.transform.SelfAndDescendants()) t.gameObject.prefab = true;
            return template;
        }
        public static void SetParent(Transform child, Transform parent) => child.SetParentLocal(parent);
        public static void SetSize(Component c, Vector3 size)
        {
            if (c is Renderer r) r.size = size;
            else if (c is Collider col) col.extentSize = size;
        }
        public static void SetCenter(Collider c, Vector3 center) => c.center = center;
        public static AudioClip AudioClip(string name, float length) => new AudioClip { name = name, clipLength = length };
        public static AnimationClip AnimationClip(string name, float length) => new AnimationClip { name = name, clipLength = length };
        public static void AddClip(Animation a, string name, float length, WrapMode wrap = WrapMode.Default)
        {
            a.AddClip(AnimationClip(name, length), name);
            a[name].wrapMode = wrap;
        }
        public static TextAsset TextAsset(string name, byte[] data) => new TextAsset { name = name, data = data };
        public static void SetRigidbody(Rigidbody body, float mass, bool useGravity) { body.mass = mass; body.useGravity = useGravity; }

        // ---- the device ----
        public static void SetScreen(int width, int height) { Screen._width = width; Screen._height = height; }
        public static void SetPlatform(RuntimePlatform platform) => Application.platform = platform;
        // WWW's web traffic through this proxy (null: the http_proxy setting, read once per process).
        public static void SetProxy(string url) => WWW.client = new System.Net.Http.HttpClient(url == null ? new System.Net.Http.HttpClientHandler()
            : new System.Net.Http.HttpClientHandler { Proxy = new System.Net.WebProxy(url) }) { Timeout = TimeSpan.FromSeconds(10) };

        // ---- input for the next frame ----
        public static void Touch(int fingerId, TouchPhase phase, Vector2 position)
        {
            var old = Input.current.FindIndex(t => t.id == fingerId);
            var delta = old >= 0 ? position - Input.current[old].pos : Vector2.zero;
            var touch = new Touch { id = fingerId, touchPhase = phase, pos = position, delta = delta };
            if (old >= 0) Input.current[old] = touch; else Input.current.Add(touch);
        }
        public static IEnumerable<Vector2> TouchPositions(int fingerId) => Input.current.Where(t => t.id == fingerId).Select(t => t.pos);
        public static void PressKey(KeyCode key) { Input.keys.Add(key); Input.keysDown.Add(key); }
        public static void Button(string name, bool held)
        {
            if (held) { if (Input.buttons.Add(name)) Input.buttonsDown.Add(name); heldButtons.Add(name); }
            else { heldButtons.Remove(name); Input.buttons.Remove(name); }
        }
        public static void Tilt(Vector3 acceleration) => Input.acceleration = acceleration;
        public static bool KeyboardOpen => iPhoneKeyboard.visible;
        public static void Type(string text)
        {
            var k = iPhoneKeyboard.current;
            if (k == null || !k.active || k.done) { Report("No keyboard is open"); return; }
            k.text = text;
            Step(); // the keyboard shows the typed text for a frame, as it does while the player types
            k.done = true;
        }

        // ---- what the player would see ----
        public static IEnumerable<GameObject> Objects => Runtime.All().ToList();
        public static IEnumerable<string> GuiLabels => GUI.labels.ToList();
        public static IEnumerable<KeyValuePair<string, object>> Prefs => PlayerPrefs.All().ToList();
        public static AudioClip LastOneShot(AudioSource s) => s.lastOneShot;
    }
}
