// Stand-in for Unity 3.x's object model (not Unity's code): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members the game calls. Unity 3 rules: `active` is the object's
// own flag and scripts run while their own object is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public string name { get => NameGet(); set => NameSet(value ?? ""); }
        internal virtual string NameGet() => _name;
        internal virtual void NameSet(string value) => _name = value;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Runtime.Destroy(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.persistent = true;
        }
        public static Object Instantiate(Object original) => Runtime.Instantiate(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Runtime.Instantiate(original, position, rotation);
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).Cast<Object>().FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Runtime.Live().SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c))
                .Cast<object>().Concat(type.IsAssignableFrom(typeof(GameObject)) ? Runtime.Live() : Enumerable.Empty<object>()).ToArray();
            var array = Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return (Object[])array;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, persistent, prefab;
        string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = new Transform();
            t.Attach(this);
            Runtime.Register(this);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public int layer { get; set; }
        /// <summary>
        /// This stub stores any tag string as given, unlike Unity, which reports an error when the
        /// tag is not defined in the project.
        /// </summary>
        public string tag { get => _tag; set => _tag = value; }
        public bool CompareTag(string tag) => _tag == tag;

        // Unity 3: the object's own flag; scripts on it run while it is set.
        public bool active
        {
            get => activeSelf;
            set { if (activeSelf == value) return; activeSelf = value; Runtime.ActiveChanged(this); }
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (var go in transform.SelfAndDescendants().Select(t => t.gameObject).ToList()) go.active = state;
        }
        // Unity 4 names, used by carBehavior.cs.
        public void SetActive(bool value) => active = value;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            Runtime.Added(c);
            return c;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponentInChildren(Type type) =>
            transform.SelfAndDescendants().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.GetComponent(type)).FirstOrDefault(c => c != null);
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeSelf)
                .SelectMany(t => t.gameObject.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
            var array = Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return (Component[])array;
        }

        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider collider => GetComponent<Collider>();
        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Runtime.Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (var t in transform.SelfAndDescendants().ToList()) any |= Runtime.Deliver(t.gameObject, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Trim('/').Split('/', 2);
                return Runtime.Live().Where(g => g.name == parts[0] && g.transform.parent == null)
                    .Select(g => g.transform.Find(parts[1])).FirstOrDefault(t => t != null && t.gameObject.activeSelf)?.gameObject;
            }
            return Runtime.Live().FirstOrDefault(g => g.name == name);
        }
        public static GameObject FindWithTag(string tag) => Runtime.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        GameObject _gameObject;
        internal void Attach(GameObject go) { _gameObject = go; go.components.Add(this); }
        internal override string NameGet() => _gameObject.name;
        internal override void NameSet(string value) => _gameObject.name = value;
        internal virtual void AfterClone() { }

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => _gameObject.GetComponent<T>();
        public Component GetComponentInChildren(Type t) => _gameObject.GetComponentInChildren(t);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) => _gameObject.GetComponentsInChildren(t, includeInactive);

        public Animation animation => _gameObject.animation;
        public AudioSource audio => _gameObject.audio;
        public Camera camera => _gameObject.camera;
        public Collider collider => _gameObject.collider;
        public Renderer renderer => _gameObject.renderer;
        public Rigidbody rigidbody => _gameObject.rigidbody;
        public GUIText guiText => GetComponent<GUIText>();
        public GUITexture guiTexture => GetComponent<GUITexture>();

        public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, SendMessageOptions options) => _gameObject.SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => _gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb) Runtime.Refresh(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Runtime.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Runtime.StartCoroutine(this, (IEnumerator)Runtime.Call(this, m, value), methodName);
        }
        public void StopCoroutine(string methodName) => Runtime.StopCoroutines(this, methodName);
        public void StopAllCoroutines() => Runtime.StopCoroutines(this, null);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = new Vector3(1, 1, 1);

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => _localRotation = Quaternion.Euler(value.x, value.y, value.z); }

        /// <summary>
        /// lossyScale, TransformPoint and InverseTransformPoint are internal in this stub, while
        /// Unity exposes all three as public members of Transform.
        /// </summary>
        internal Vector3 lossyScale => _parent == null ? _localScale : Mul(_parent.lossyScale, _localScale);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Mul(lossyScale, p);
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set
            {
                var f = value.normalized;
                float yaw = Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg;
                float pitch = -Mathf.Atan2(f.y, Mathf.Sqrt(f.x * f.x + f.z * f.z)) * Mathf.Rad2Deg;
                rotation = Quaternion.Euler(pitch, yaw, 0);
            }
        }

        // Setting the parent keeps the world position, rotation and scale, as Unity does.
        public Transform parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                var p = position; var r = rotation; var s = lossyScale;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = p; rotation = r;
                var ps = _parent == null ? new Vector3(1, 1, 1) : _parent.lossyScale;
                _localScale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
            }
        }
        // For building objects: parent without changing the local values.
        internal void SetParentLocal(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            _parent?.children.Add(this);
        }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count(c => !c.destroyed);
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
        public IEnumerator GetEnumerator() => children.Where(c => !c.destroyed).ToList().GetEnumerator();

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }
    }
}
