// Stand-in for the Unity 3.x player loop (not Unity's code): the scene's objects in creation order, script
// lifecycle, coroutines, messages by name, Instantiate, Destroy at the end of the frame and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene for the stub engine. GameObjects and MonoBehaviours are kept in creation
    /// order, and Refresh sends Awake, OnEnable and OnDisable as each script's liveness changes. A
    /// batch holds those messages back until a level or a clone is complete. Each Frame advances
    /// Time, then runs Start, FixedUpdate with physics steps, Update, coroutines, LateUpdate,
    /// animation, audio, renderers and OnGUI, and ends by carrying out queued Destroy calls and
    /// clearing one-frame input.
    /// </summary>
    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingOn;
        internal int yieldFrame;
        internal float yieldTime;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal bool isDone;
    }

    internal static class Runtime
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<MonoBehaviour> batch;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.prefab && g.activeSelf);
        internal static IEnumerable<GameObject> All() => objects.Where(g => !g.destroyed && !g.prefab);
        internal static IEnumerable<T> LiveComponents<T>() where T : Component =>
            Live().SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToList();

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Added(Component c)
        {
            if (c is not MonoBehaviour mb) return;
            behaviours.Add(mb);
            if (batch != null) batch.Add(mb); else Refresh(mb);
        }

        // Objects built together (a level, a clone) get Awake/OnEnable once they are complete.
        internal static void BeginBatch() => batch = new List<MonoBehaviour>();
        internal static void EndBatch()
        {
            var done = batch; batch = null;
            foreach (var mb in done) Refresh(mb);
        }

        static bool IsLive(MonoBehaviour mb) => !mb.destroyed && !mb.gameObject.destroyed && !mb.gameObject.prefab && mb.gameObject.activeSelf;

        internal static void Refresh(MonoBehaviour mb)
        {
            if (batch != null && batch.Contains(mb)) return;
            bool live = IsLive(mb);
            if (live && !mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
            if (!IsLive(mb)) live = false;
            bool on = live && mb.enabled;
            if (on && !mb.isOn) { mb.isOn = true; Message(mb, "OnEnable"); }
            else if (!on && mb.isOn) { mb.isOn = false; Message(mb, "OnDisable"); }
            if (!live) StopCoroutines(mb, null);
        }

        internal static void ActiveChanged(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Refresh(mb);
        }

        // ---- methods by name ----
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            int want = value == null ? -1 : 1;
            var key = (type, name, want);
            if (methods.TryGetValue(key, out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(flags | BindingFlags.DeclaredOnly).Where(x => x.Name == name).ToList();
                m = candidates.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null || Fits(value, x.GetParameters()[0].ParameterType)))
                    ?? candidates.FirstOrDefault(x => x.GetParameters().Length == 0);
            }
            return methods[key] = m;
        }
        static bool Fits(object value, Type p) => p.IsInstanceOfType(value) || (value is IConvertible && (p.IsPrimitive || p.IsEnum));

        internal static object Call(MonoBehaviour mb, MethodInfo m, object value)
        {
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }
        static object Convert(object value, Type t)
        {
            if (value == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(value)) return value;
            if (t.IsEnum) return Enum.ToObject(t, System.Convert.ToInt32(value));
            return System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void Message(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, null);
            if (m == null) return;
            if (m.GetParameters().Length > 0) return;
            var result = Call(mb, m, null);
            if (result is IEnumerator e) StartCoroutine(mb, e, null);
        }

        // SendMessage: every script on an active object that has the method; an IEnumerator result runs as a coroutine.
        internal static bool Deliver(GameObject go, string name, object value)
        {
            if (go.destroyed || !go.activeSelf) return false;
            bool any = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                var m = FindMethod(mb.GetType(), name, value);
                if (m == null) continue;
                any = true;
                if (Call(mb, m, value) is IEnumerator e) StartCoroutine(mb, e, name);
            }
            return any;
        }

        internal static void Send(Component c, string name, object value)
        {
            if (c is MonoBehaviour mb && !mb.destroyed && mb.isOn)
            {
                var m = FindMethod(mb.GetType(), name, value);
                if (m != null && Call(mb, m, value) is IEnumerator e) StartCoroutine(mb, e, name);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = mb, routine = routine, methodName = name };
            if (routine == null) { co.done = true; return co; }
            if (!IsLive(mb))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more || co.done) { co.done = true; coroutines.Remove(co); return; }
            co.waitingOn = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            co.yieldTime = Time.time;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds w: return Time.time >= co.yieldTime + w.seconds;
                case Coroutine inner: return inner.done;
                // Yielding a WWW blocks the whole frame in WaitDone until the answer arrives and
                // then resumes at once, whereas Unity keeps running frames and resumes the
                // coroutine only after the download has finished.
                case WWW www: www.WaitDone(); return true;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > co.yieldFrame;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!IsLive(co.owner)) { co.done = true; coroutines.Remove(co); continue; }
                if (Ready(co)) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)mb && (name == null || c.methodName == name)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects, Components and Materials are cloned here; any other Object gives
            // null, whereas Unity's Instantiate also copies other Objects, such as
            // ScriptableObjects.
            if (source == null) return original is Material m ? new Material(m) : null;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool outer = batch == null;
            if (outer) BeginBatch();
            var clone = CloneTree(source.transform, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            foreach (var c in map.Values.OfType<Component>()) c.AfterClone();
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (outer) EndBatch();
            if (original is GameObject) return clone;
            return (Object)map[original];
        }

        static GameObject CloneTree(Transform t, Transform parent, Dictionary<object, object> map)
        {
            var src = t.gameObject;
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            go.activeSelf = src.activeSelf;
            map[src] = go;
            map[t] = go.transform;
            go.transform.localPosition = t.localPosition;
            go.transform.localRotation = t.localRotation;
            go.transform.localScale = t.localScale;
            go.transform.SetParentLocal(parent);
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                map[c] = copy;
            }
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed)) Added((Component)map[c]);
            foreach (var child in t.children.Where(c => !c.destroyed).ToList()) CloneTree(child, go.transform, map);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => !x.IsNotSerialized && (x.IsPublic || t.Namespace == "UnityEngine" || x.IsDefined(typeof(SerializeField)))
                        && !(t == typeof(Component) || t == typeof(Transform) || t == typeof(MonoBehaviour))));
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsValueType) return v;
            if (v is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            // A field holding a class not marked Serializable keeps the very same reference in the
            // clone. Unity does not serialize such fields, so its clone keeps the value its
            // constructor set.
            if (depth > 7 || !type.IsDefined(typeof(SerializableAttribute), false)) return v;
            if (map.TryGetValue(v, out var seen)) return seen;
            var obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            map[v] = obj;
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(obj, CopyValue(f.GetValue(v), map, depth + 1));
            return obj;
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c) DestroyComponent(c);
                else obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.isOn) { mb.isOn = false; Message(mb, "OnDisable"); }
                if (mb.awoken) Message(mb, "OnDestroy");
                StopCoroutines(mb, null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void DestroyNow(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants().ToList())
            {
                foreach (var c in t.gameObject.components.Skip(1).ToList()) DestroyComponent(c);
                t.gameObject.destroyed = true;
                t.destroyed = true;
            }
            go.transform.SetParentLocal(null);
            objects.RemoveAll(g => g.destroyed);
        }

        // ---- levels ----
        internal static void UnloadScene()
        {
            foreach (var go in objects.Where(g => !g.destroyed && !g.prefab && g.transform.parent == null && !g.persistent).ToList()) DestroyNow(go);
            foreach (var co in coroutines.Where(c => c.owner.destroyed).ToList()) coroutines.Remove(co);
        }

        internal static void Build(Action builder)
        {
            BeginBatch();
            try { builder(); }
            finally { EndBatch(); }
            FlushDestroyed();
        }

        // ---- the frame ----
        static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var mb = behaviours[i];
                if (mb.started || !mb.isOn || !IsLive(mb)) continue;
                mb.started = true;
                Message(mb, "Start");
            }
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToList())
                if (mb.isOn && IsLive(mb) && mb.started) Message(mb, message);
        }

        static float fixedAccumulator;

        internal static void Frame(float step)
        {
            Time.Advance(step);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            RunStarts();
            Each("Update");
            RunCoroutines();
            Each("LateUpdate");
            RunStarts(); // as in Unity: what was switched on this frame starts before the frame ends
            foreach (var a in LiveComponents<Animation>()) a.Tick(Time.deltaTime);
            foreach (var a in LiveComponents<AudioSource>()) a.Tick(step);
            foreach (var r in All().SelectMany(g => g.components.OfType<Renderer>()).ToList()) r.Rendered();
            GUI.labels.Clear();
            Each("OnGUI");
            FlushDestroyed();
            Input.EndFrame();
        }

        internal static void Clear()
        {
            foreach (var go in objects.ToList()) { go.persistent = false; }
            UnloadScene();
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            fixedAccumulator = 0;
        }

        internal static void SendRendered(Renderer r, bool becameVisible, bool becameInvisible, bool rendering)
        {
            foreach (var mb in r.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.isOn) continue;
                if (becameVisible) Message(mb, "OnBecameVisible");
                if (becameInvisible) Message(mb, "OnBecameInvisible");
                if (rendering) Message(mb, "OnWillRenderObject");
            }
        }
    }
}
