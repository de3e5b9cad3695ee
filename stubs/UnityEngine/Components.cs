// Stand-in for Unity 3.x's built-in components (not Unity's code): renderers, text, cameras, colliders,
// rigidbodies, animation and audio hold their state; nothing is drawn or heard. Only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public TextureWrapMode wrapMode { get; set; }
    }
    public sealed class Texture2D : Texture
    {
        internal byte[] data;
        /// <summary>
        /// Width and height are ignored in this stub, unlike Unity, which allocates a texture of
        /// that size.
        /// </summary>
        public Texture2D(int width, int height) { }
        /// <summary>
        /// Any non-null bytes succeed and are only stored, unlike Unity, which decodes PNG or JPG
        /// data and returns false when it cannot.
        /// </summary>
        public bool LoadImage(byte[] data) { this.data = data; return data != null; }
    }
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public byte[] bytes => data;
    }
    public sealed class Font : Object { }
    public class ScriptableObject : Object { }
    public sealed class GUISkin : ScriptableObject { }

    public class Material : Object
    {
        public Material() { }
        internal Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        /// <summary>
        /// Named properties go to a separate table, so SetColor("_Color") leaves color unchanged in
        /// this stub, while in Unity color and the "_Color" property are the same value.
        /// </summary>
        public void SetColor(string propertyName, Color color) => properties[propertyName] = color;
        public void SetTextureOffset(string propertyName, Vector2 offset) => properties[propertyName + ".offset"] = offset;
        public void SetTextureScale(string propertyName, Vector2 scale) => properties[propertyName + ".scale"] = scale;
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        Material _material;
        bool _instanced, _visible;
        internal Vector3 size = new Vector3(1, 1, 1);

        public bool enabled { get => _enabled; set => _enabled = value; }
        public Material sharedMaterial { get => _material; set { _material = value; _instanced = false; } }
        // Like Unity: the first use makes this renderer's own copy of the shared material.
        public Material material
        {
            get
            {
                if (!_instanced) { _material = _material == null ? new Material() : new Material(_material); _instanced = true; }
                return _material;
            }
            set { _material = value; _instanced = true; }
        }
        public Bounds bounds => Physics.WorldBounds(transform, Vector3.zero, size);
        internal override void AfterClone() { _instanced = false; _visible = false; }
        // As in Unity, OnBecameVisible/OnBecameInvisible follow whether some camera's view holds the bounds.
        internal void Rendered()
        {
            bool live = _enabled && gameObject.activeSelf;
            bool visible = live && Camera.Sees(bounds);
            bool became = visible && !_visible, left = _visible && !visible;
            _visible = visible;
            if (live || left) Runtime.SendRendered(this, became, left, live);
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public float characterSize { get; set; } = 1;
    }

    public class GUIElement : Behaviour { }
    public sealed class GUIText : GUIElement
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public Material material { get; set; }
    }
    public sealed class GUITexture : GUIElement
    {
        public Rect pixelInset { get; set; }
    }

    public sealed class ParticleEmitter : Component
    {
        public bool emit { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        Rect? _pixelRect;
        public float fov { get; set; } = 60;
        internal float near = 0.3f;
        public Rect pixelRect { get => _pixelRect ?? new Rect(0, 0, Screen.width, Screen.height); set => _pixelRect = value; }
        public float pixelHeight => pixelRect.height;
        public static Camera main =>
            Runtime.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Focal => pixelRect.height / 2 / (float)Math.Tan(fov * Mathf.Deg2Rad / 2);

        // Whether some enabled camera's view holds part of the bounds (their corners in front of it, projected).
        internal static bool Sees(Bounds b) => Runtime.LiveComponents<Camera>().Any(c => c.enabled && c.Holds(b));
        bool Holds(Bounds b)
        {
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                var e = b.extents;
                var p = WorldToScreenPoint(b.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                if (p.z <= 0) continue;
                x0 = Math.Min(x0, p.x); x1 = Math.Max(x1, p.x); y0 = Math.Min(y0, p.y); y1 = Math.Max(y1, p.y);
            }
            var r = pixelRect;
            return x1 >= r.xMin && x0 <= r.xMax && y1 >= r.yMin && y0 <= r.yMax;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var r = pixelRect;
            float z = local.z == 0 ? 1e-6f : local.z;
            return new Vector3(r.x + r.width / 2 + local.x / z * Focal, r.y + r.height / 2 + local.y / z * Focal, local.z);
        }
        Vector3 LocalDirection(Vector3 screen)
        {
            var r = pixelRect;
            return new Vector3((screen.x - r.x - r.width / 2) / Focal, (screen.y - r.y - r.height / 2) / Focal, 1);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (LocalDirection(position) * position.z);
        public Ray ScreenPointToRay(Vector3 position)
        {
            var dir = transform.rotation * LocalDirection(position);
            return new Ray(transform.position + dir * near, dir);
        }
    }

    public class Collider : Component
    {
        internal Vector3 center;
        internal Vector3 extentSize = new Vector3(1, 1, 1);
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds => Physics.WorldBounds(transform, center, extentSize);
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.rigidbody is Rigidbody r) return r;
                return null;
            }
        }
    }
    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get => extentSize; set => extentSize = value; }
    }
    public class Collision
    {
        internal Collider other;
        public Collider collider => other;
    }

    public sealed class Rigidbody : Component
    {
        internal Vector3 force, torque, angularVelocity;
        internal float mass = 1;
        internal bool useGravity = true;
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) velocity += force * (1 / mass);
            else if (mode == ForceMode.VelocityChange) velocity += force;
            else if (mode == ForceMode.Acceleration) this.force += force * mass;
            else this.force += force;
        }
        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
        /// <summary>
        /// The position is ignored, so an off-centre push adds no torque, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
        /// <summary>
        /// There is no inertia tensor. Impulse and velocity-change torques add straight to angular
        /// velocity, and the other modes are divided by mass when integrated, so Acceleration does
        /// not ignore mass as it does in Unity.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) angularVelocity += torque;
            else this.torque += torque;
        }
        public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
        public void AddTorque(float x, float y, float z, ForceMode mode) => AddTorque(new Vector3(x, y, z), mode);

        internal void Integrate(float dt)
        {
            if (isKinematic) { force = torque = Vector3.zero; return; }
            velocity += (force * (1 / mass) + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            angularVelocity += torque * (dt / mass);
            force = torque = Vector3.zero;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * transform.rotation;
        }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal float hitDistance;
        public Transform transform => hitCollider?.transform;
    }

    public class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            var s = t.lossyScale;
            return new Bounds(t.TransformPoint(center), new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)));
        }

        static IEnumerable<Collider> Colliders(int layerMask) =>
            Runtime.LiveComponents<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);

        /// <summary>
        /// Hits are tested against each collider's axis-aligned world bounds rather than its real
        /// shape, unlike Unity.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = distance;
            foreach (var c in Colliders(layerMask))
            {
                if (c.bounds.IntersectRay(ray, out var d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { hitCollider = c, hitDistance = d };
                }
            }
            return hitInfo.hitCollider != null;
        }

        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layermask)
        {
            var dir = end - start;
            float length = dir.magnitude;
            foreach (var c in Colliders(layermask))
            {
                var b = c.bounds;
                b.extents += new Vector3(radius, radius, radius);
                if (b.Contains(start) || b.Contains(end)) return true;
                if (length > 0 && b.IntersectRay(new Ray(start, dir), out var d) && d <= length) return true;
            }
            return false;
        }

        /// <summary>
        /// Contacts are overlapping axis-aligned bounds between pairs where at least one side has a
        /// Rigidbody. Bodies only get Enter and Exit messages and are never pushed apart, unlike
        /// Unity, which also resolves the collision and sends Stay messages.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (var body in Runtime.LiveComponents<Rigidbody>()) body.Integrate(dt);
            var colliders = Colliders(-1).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i]; var b = colliders[j];
                    var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == (object)rb) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Contact(pair.Item1, pair.Item2, "Enter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                if (pair.Item1 && pair.Item2) Contact(pair.Item1, pair.Item2, "Exit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Notify(a, b, trigger, phase);
            if (a && b) Notify(b, a, trigger, phase);
        }
        static void Notify(Collider self, Collider other, bool trigger, string phase)
        {
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var c in go.components.ToList())
                    Runtime.Send(c, trigger ? "OnTrigger" + phase : "OnCollision" + phase, trigger ? other : new Collision { other = other });
        }
    }

    public sealed class AnimationClip : Object
    {
        internal float clipLength;
        public float length => clipLength;
    }

    public class TrackedReference { }

    public sealed class AnimationState : TrackedReference
    {
        internal AnimationClip clip;
        internal string name;
        public float length => clip.length;
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public float weight { get; set; } = 1;
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public WrapMode wrapMode { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
        public float normalizedSpeed { get => length > 0 ? speed / length : 0; set => speed = value * length; }
        internal bool Playing => enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length);
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        internal readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (var other in states.Where(o => o.layer == s.layer)) other.enabled = false;
            s.enabled = true;
            s.time = 0;
            return true;
        }
        public void CrossFade(string animation) => CrossFade(animation, 0.3f);
        /// <summary>
        /// fadeLength is ignored: the state starts at once with no blending, unlike Unity, which
        /// fades weights over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            var s = this[animation];
            if (s == null || s.Playing) return;
            Play(animation);
        }
        public bool IsPlaying(string name) => this[name]?.Playing ?? false;
        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
        internal override void AfterClone()
        {
            var copies = states.Select(s => new AnimationState { clip = s.clip, name = s.name, wrapMode = s.wrapMode, speed = s.speed, layer = s.layer }).ToList();
            states.Clear(); states.AddRange(copies);
        }
        internal void Tick(float dt)
        {
            if (!enabled) return;
            foreach (var s in states.Where(s => s.enabled))
            {
                s.time += dt * s.speed;
                if (s.time >= s.length && s.wrapMode != WrapMode.ClampForever)
                {
                    if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) s.time = s.length > 0 ? s.time % s.length : 0;
                    else { s.enabled = false; s.time = 0; }
                }
            }
        }
    }

    public sealed class AudioClip : Object
    {
        internal float clipLength;
        public float length => clipLength;
    }

    public sealed class AudioSource : Behaviour
    {
        float played;
        bool playing;
        internal AudioClip lastOneShot;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;
        public bool isPlaying => playing && clip != null && (loop || played < clip.length);
        public void Play() { playing = true; played = 0; }
        public void Pause() => playing = false;
        public void Stop() { playing = false; played = 0; }
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
        /// <summary>
        /// The clip is only recorded, and volumeScale is ignored, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
        internal void Tick(float dt)
        {
            if (!playing || clip == null || AudioListener.pause) return;
            played += dt * Mathf.Abs(pitch);
            if (loop && clip.length > 0) played %= clip.length;
            else if (played >= clip.length) playing = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        internal static bool pause;
    }
}
