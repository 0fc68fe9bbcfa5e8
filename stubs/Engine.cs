// Stand-in for the Unity engine's player loop (not the real engine). The host (example/ or a test)
// registers the levels, sets the input and steps frames; this class wakes components, ticks them,
// delivers messages by name through reflection, runs coroutines and invokes, destroys objects at
// the end of the frame and loads levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal object wait;
        internal float resumeAt;
        internal int lastFrame;
    }

    public static class Engine
    {
        /// <summary>The fixed frame step in seconds.</summary>
        public static float step = 1f / 30;
        /// <summary>Every line Debug printed since the last Reset.</summary>
        public static readonly List<string> log = new List<string>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;
        /// <summary>Where the host puts the mouse and whether the left button is held, before a frame.</summary>
        public static Vector3 mousePosition;
        public static bool mouseHeld;

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static int creatingAssets, loading;
        static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
        internal static int pendingLevel = -1, loadedLevel = -1;
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float rate)> invokes =
            new List<(MonoBehaviour, string, float, float)>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>Clears the scene, levels, time, input and log; preferences are read again on first use.</summary>
        public static void Reset()
        {
            foreach (var go in sceneObjects) {
                go.isDestroyed = true;
                foreach (var c in go.components) c.isDestroyed = true;
            }
            sceneObjects.Clear();
            levels.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            log.Clear();
            pendingLevel = loadedLevel = -1;
            quitRequested = false;
            mousePosition = Vector3.zero;
            mouseHeld = false;
            step = 1f / 30;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Resources.Reset();
            LayerMask.Reset();
            Physics.Reset();
            AudioListener.volume = 1;
            Random.seed = 0;
        }

        public static void AddLevel(string name, Action build) => levels.Add((name, build));
        /// <summary>Registers the prefab that Resources.Load gives for a path; it is built on first load, as an asset.</summary>
        public static void AddResource(string path, Func<GameObject> build) => Resources.builders[path] = build;
        internal static int levelCount => levels.Count;
        internal static string LevelName(int index) => index >= 0 && index < levels.Count ? levels[index].name : "";
        internal static int LevelIndex(string name) => levels.FindIndex(l => l.name == name);

        /// <summary>Objects made inside this scope are assets (prefabs): not in the scene, never ticked.</summary>
        public static IDisposable Assets()
        {
            creatingAssets++;
            return new Scope();
        }
        sealed class Scope : IDisposable { public void Dispose() => creatingAssets--; }

        /// <summary>Steps one frame.</summary>
        public static void Frame()
        {
            // Each frame here advances time by the fixed Engine.step, whereas in Unity the time
            // between frames follows real time and varies from frame to frame.
            Time.Advance(step);
            Input.BeginFrame();
            foreach (var b in Behaviours())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy && !b.isDestroyed) {
                    b.started = true;
                    Call(b, "Start");
                }
            // Physics.Step is called exactly once per frame here, with the frame's delta time,
            // whereas Unity steps physics at its own fixed timestep, zero or more times per frame,
            // before Update.
            Physics.Step(Time.deltaTime);
            Tick("Update");
            RunCoroutines();
            Tick("LateUpdate");
            foreach (var obj in pendingDestroy.ToList()) DestroyNow(obj);
            pendingDestroy.Clear();
            if (pendingLevel >= 0) LoadPending();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !quitRequested; i++) Frame();
        }

        public static void Seconds(float seconds) => Frames(Mathf.CeilToInt(seconds / step - 1e-4f));

        static List<MonoBehaviour> Behaviours() =>
            sceneObjects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Tick(string message)
        {
            // Update and LateUpdate reach behaviours in the order their objects joined the scene
            // and their components were added, whereas Unity guarantees no order between scripts
            // unless an execution order is set.
            foreach (var b in Behaviours())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.isDestroyed)
                    Call(b, message);
        }

        static void LoadPending()
        {
            int index = pendingLevel;
            pendingLevel = -1;
            foreach (var root in sceneObjects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                DestroyNow(root);
            loadedLevel = index;
            loading++;
            try {
                levels[index].build();
            } finally {
                loading--;
            }
            // As when a saved scene loads: every object exists before the first Awake runs.
            foreach (var b in Behaviours())
                if (!b.awoken && !b.isDestroyed && b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) sceneObjects.Add(go);
        }

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            return list;
        }

        internal static void MakeAsset(GameObject go)
        {
            foreach (var g in Subtree(go)) {
                g.isAsset = true;
                sceneObjects.Remove(g);
            }
        }

        /// <summary>Runs a change to the hierarchy, then wakes, enables or disables what it turned on or off.</summary>
        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            var subtree = Subtree(go);
            var was = subtree.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < subtree.Count; i++)
                if (subtree[i].activeInHierarchy != was[i])
                    Activated(subtree[i], !was[i]);
        }

        static void Activated(GameObject go, bool now)
        {
            if (loading > 0) return;
            foreach (var b in go.components.OfType<Behaviour>().ToList()) {
                if (b.isDestroyed || go.activeInHierarchy != now) continue;
                if (now) {
                    Wake(b);
                } else if (b.enabled && b.awoken) {
                    Call(b, "OnDisable");
                }
            }
            if (!now) coroutines.RemoveAll(c => c.owner.gameObject == go && (c.done = true));
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) {
                if (go.transform is RectTransform existing) return existing;
                var rect = new RectTransform { gameObject = go };
                rect.Adopt(go.transform);
                go.components[0] = rect;
                go.transform = rect;
                return rect;
            }
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { need.m_Type0, need.m_Type1 })
                    if (required != null && go.GetComponent(required) == null) AddComponent(go, required);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            FillSerialized(c);
            if (c is Behaviour b && go.activeInHierarchy && loading == 0) Wake(b);
            return c;
        }

        /// <summary>Awake once, then OnEnable if the behaviour is enabled and still active.</summary>
        static void Wake(Behaviour b)
        {
            if (!b.awoken) {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.isDestroyed) Call(b, "OnEnable");
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.isDestroyed) return;
            if (obj is GameObject go) {
                var subtree = Subtree(go);
                var active = subtree.Select(g => g.activeInHierarchy).ToList();
                for (int i = 0; i < subtree.Count; i++)
                    foreach (var b in subtree[i].components.OfType<Behaviour>().ToList())
                        Ending(b, active[i]);
                foreach (var g in subtree) {
                    g.isDestroyed = true;
                    foreach (var c in g.components) c.isDestroyed = true;
                    sceneObjects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            } else if (obj is Component c && !(c is Transform)) {
                if (c is Behaviour b) Ending(b, c.gameObject.activeInHierarchy);
                c.isDestroyed = true;
                c.gameObject.components.Remove(c);
            }
            coroutines.RemoveAll(r => r.owner.isDestroyed && (r.done = true));
        }

        static void Ending(Behaviour b, bool active)
        {
            if (active && b.enabled && b.awoken) Call(b, "OnDisable");
            if (b.awoken) Call(b, "OnDestroy");
        }

        internal static Object[] FindObjectsOfType(Type type)
        {
            var active = sceneObjects.Where(g => g.activeInHierarchy).ToList();
            var found = type == typeof(GameObject) ? active.Cast<Object>().ToList()
                : active.SelectMany(g => g.components).Where(c => !c.isDestroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
            var typed = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(typed);
            return typed;
        }

        internal static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var go in sceneObjects) {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--) {
                    t = t.parent;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < 0 && (!path.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            using (Assets()) copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            if (position.HasValue) {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            ChangeHierarchy(copy, () => {
                foreach (var g in Subtree(copy)) {
                    g.isAsset = false;
                    sceneObjects.Add(g);
                }
            });
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfFlag = source.activeSelfFlag };
            map[source] = go;
            if (source.transform is RectTransform rect) go.AddComponent<RectTransform>().sizeDelta = rect.sizeDelta;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.isDestroyed)) {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = go;
                go.components.Add(made);
                map[c] = made;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).SetEnabled(b.enabled);
            for (var t = from.GetType(); !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    bool engineType = t.Assembly == typeof(Engine).Assembly;
                    if (!engineType && !Serialized(f)) continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map, 0));
                }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
                t.Assembly == typeof(Engine).Assembly || (t.IsSerializable && !t.IsGenericType && !t.IsAbstract &&
                !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t));
        }

        /// <summary>As the engine's serializer does, a serialized field left null gets an empty array, list or string, or a new instance of its class.</summary>
        static void FillSerialized(Component c)
        {
            for (var t = c.GetType(); t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!Serialized(f) || f.GetValue(c) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var type = f.FieldType;
                    if (type == typeof(string)) f.SetValue(c, "");
                    else if (type.IsArray) f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsClass && type.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(type));
                }
        }

        static object MapValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value) {
            case null: return null;
            case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
            case string _: return value;
            case Events.UnityEvent e: return e.CopyInto((Events.UnityEvent)Activator.CreateInstance(e.GetType()),
                    o => o is null ? null : map.TryGetValue(o, out var m) ? m : o);
            case Array array: {
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map, depth), i);
                    return copy;
                }
            case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>): {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(MapValue(item, map, depth));
                    return copy;
                }
            }
            var type = value.GetType();
            if (type.IsValueType || depth > 8 || type.Assembly == typeof(Engine).Assembly) return value;
            if (!SerializableType(type)) return value;
            var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly) f.SetValue(clone, MapValue(f.GetValue(value), map, depth + 1));
            return clone;
        }

        // ---- Messages ----

        internal static MethodInfo FindMethod(Type type, string name, Type argType, bool hasArg)
        {
            var key = (type, name, hasArg ? argType ?? typeof(void) : null);
            if (methods.TryGetValue(key, out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && !engineBases.Contains(t); t = t.BaseType) {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToList();
                if (candidates.Count == 0) continue;
                var withArg = candidates.Where(m => m.GetParameters().Length == 1).ToList();
                var without = candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (hasArg)
                    found = withArg.FirstOrDefault(m => Accepts(m.GetParameters()[0].ParameterType, argType)) ?? without ?? withArg.First();
                else
                    found = without ?? withArg.First();
                break;
            }
            methods[key] = found;
            return found;
        }

        static bool Accepts(Type parameter, Type argType) =>
            argType == null ? !parameter.IsValueType : parameter.IsAssignableFrom(argType);

        static object Coerce(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum) return Convert.ChangeType(value, type);
            return value;
        }

        /// <summary>Calls a message on one component; returns false when it has no such method.</summary>
        internal static bool Call(Component target, string name, object arg = null, bool hasArg = false)
        {
            var m = FindMethod(target.GetType(), name, arg?.GetType(), hasArg);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { Coerce(hasArg ? arg : null, ps[0].ParameterType) };
            try {
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            } catch (ArgumentException e) {
                Debug.LogException(e);
            }
            return true;
        }

        static bool Deliver(GameObject go, string name, object arg, bool hasArg)
        {
            bool any = false;
            if (!go.activeInHierarchy) return false;
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                if (!c.isDestroyed) any |= Call(c, name, arg, hasArg);
            return any;
        }

        static void NoReceiver(bool any, string name, SendMessageOptions options)
        {
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            if (go.activeInHierarchy) NoReceiver(Deliver(go, name, arg, hasArg), name, options);
        }

        internal static void Broadcast(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            if (!go.activeInHierarchy) return;
            bool any = false;
            foreach (var g in Subtree(go)) any |= Deliver(g, name, arg, hasArg);
            NoReceiver(any, name, options);
        }

        internal static void Upwards(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            if (!go.activeInHierarchy) return;
            bool any = false;
            for (var t = go.transform; t != null; t = t.parent) any |= Deliver(t.gameObject, name, arg, hasArg);
            NoReceiver(any, name, options);
        }

        /// <summary>Sends a message to every script on the object whether or not it is enabled (collision messages).</summary>
        internal static void Notify(GameObject go, string name, object arg) => Deliver(go, name, arg, true);

        // ---- Coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner, lastFrame = Time.frameCount };
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait) {
            case WaitForSeconds _: return Time.time >= c.resumeAt;
            case Coroutine inner: return inner.done;
            default: return true;
            }
        }

        static void Resume(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            bool more;
            try {
                more = c.routine.MoveNext();
            } catch (Exception e) {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done) {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is IEnumerator nested) c.wait = StartCoroutine(c.owner, nested);
            else if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList()) {
                if (c.done) continue;
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.lastFrame != Time.frameCount && Ready(c)) Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var entry in invokes.ToList()) {
                if (entry.owner.isDestroyed) {
                    invokes.Remove(entry);
                    continue;
                }
                if (Time.time < entry.at) continue;
                invokes.Remove(entry);
                if (entry.rate >= 0) invokes.Add((entry.owner, entry.method, entry.at + Math.Max(entry.rate, 1e-3f), entry.rate));
                if (!Call(entry.owner, entry.method))
                    Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.");
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float rate) =>
            invokes.Add((owner, method, Time.time + delay, rate));
    }
}
