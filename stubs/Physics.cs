// Stand-in for Unity's physics, camera and input (not the real engine): box colliders, trigger
// messages, gravity, ray casts, an orthographic camera, and mouse input set by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 min, max;
        public Vector3 center => (min + max) * 0.5f;
        public Vector3 size => max - min;

        /// <summary>Strict overlap: boxes that only touch do not overlap.</summary>
        public bool Intersects(Bounds o)
        {
            // Unity's Bounds.Intersects counts boxes that only touch as intersecting; here they
            // must overlap by more than e on every axis.
            const float e = 1e-4f;
            return min.x < o.max.x - e && o.min.x < max.x - e && min.y < o.max.y - e && o.min.y < max.y - e &&
                min.z < o.max.z - e && o.min.z < max.z - e;
        }

        internal bool IntersectRay(Ray ray, out float distance)
        {
            float tMin = 0, tMax = float.MaxValue;
            distance = 0;
            for (int axis = 0; axis < 3; axis++) {
                float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(d) < 1e-8f) {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = tMin;
            return true;
        }
    }

    /// <summary>Added bare, a collider is a unit box scaled by its transform.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 localCenter => Vector3.zero;
        internal virtual Vector3 localSize => Vector3.one;

        public Bounds bounds {
            get {
                Vector3 half = localSize * 0.5f;
                var b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
                for (int i = 0; i < 8; i++) {
                    var corner = transform.TransformPoint(localCenter + new Vector3(
                        (i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
                    b.min = new Vector3(Math.Min(b.min.x, corner.x), Math.Min(b.min.y, corner.y), Math.Min(b.min.z, corner.z));
                    b.max = new Vector3(Math.Max(b.max.x, corner.x), Math.Max(b.max.y, corner.y), Math.Max(b.max.z, corner.z));
                }
                return b;
            }
        }

        public Rigidbody attachedRigidbody {
            get {
                for (var t = transform; t != null; t = t.parent) {
                    var body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 localCenter => center;
        internal override Vector3 localSize => size;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Vector3 localCenter => center;
        /// <summary>
        /// A sphere is treated as its bounding cube, so trigger tests and ray casts both hit its
        /// corners, unlike a Unity sphere.
        /// </summary>
        internal override Vector3 localSize => Vector3.one * (radius * 2);
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8 }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    /// <summary>A ray that starts inside a collider does not hit it, as in the engine.</summary>
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        static List<Collider> Colliders() => Engine.sceneObjects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.isDestroyed).ToList();

        internal static void Step(float dt)
        {
            foreach (var body in Engine.sceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                if (!body.isKinematic && body.useGravity && (body.constraints & RigidbodyConstraints.FreezePositionY) == 0) {
                    body.velocity += gravity * dt;
                    body.transform.position += body.velocity * dt;
                }
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            var before = touching;
            touching = now;
            foreach (var pair in before.Where(p => !now.Contains(p)).ToList()) Report(pair, "OnTriggerExit");
            foreach (var pair in now.ToList()) Report(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
        }

        static void Report((Collider a, Collider b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        static void Tell(Collider self, Collider other, string message)
        {
            if (self.isDestroyed || !self.gameObject.activeInHierarchy) return;
            Engine.Notify(self.gameObject, message, other);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.Notify(body.gameObject, message, other);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in Colliders()) {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.bounds.IntersectRay(ray, out float d) && d > 0 && d <= maxDistance && d < best) {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly Dictionary<string, int> defined = new Dictionary<string, int>();
        int mMask;
        public int value { get => mMask; set => mMask = value; }
        public static implicit operator LayerMask(int mask) => new LayerMask { mMask = mask };
        public static implicit operator int(LayerMask mask) => mask.mMask;

        /// <summary>The host names its own layers (8 to 31), as the editor's tag manager does.</summary>
        public static void Define(int layer, string name) => defined[name] = layer;
        internal static void Reset() => defined.Clear();

        public static int NameToLayer(string layerName)
        {
            int index = Array.IndexOf(builtIn, layerName);
            if (index >= 0 && layerName.Length > 0) return index;
            return defined.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    /// <summary>A plain orthographic camera looking along its forward.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.sceneObjects
            .Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Scale => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// Always orthographic: screen points map to parallel rays, whereas a Unity camera can be
        /// perspective, which is the default for a new one.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position + transform.right * ((position.x - Screen.width / 2f) * Scale)
                + transform.up * ((position.y - Screen.height / 2f) * Scale);
            return new Ray(origin, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Vector3.Dot(d, transform.right) / Scale + Screen.width / 2f,
                Vector3.Dot(d, transform.up) / Scale + Screen.height / 2f, Vector3.Dot(d, transform.forward));
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Mouse only: the host sets Engine.mousePosition and Engine.mouseHeld before a frame.</summary>
    public static class Input
    {
        static bool held, down, up;
        static Vector3 position, previous;
        public static bool simulateMouseWithTouches;
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Vector3 mousePosition => position;

        internal static void Reset()
        {
            held = down = up = false;
            position = previous = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            down = Engine.mouseHeld && !held;
            up = !Engine.mouseHeld && held;
            held = Engine.mouseHeld;
            previous = position;
            position = Engine.mousePosition;
        }

        /// <summary>
        /// Only button 0 is tracked; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>
        /// Returns the raw pixel change since the last frame, where Unity scales mouse axes by
        /// their sensitivity; any other axis name gives 0 here.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? position.x - previous.x : axisName == "Mouse Y" ? position.y - previous.y : 0;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        static EventSystem mCurrent;
        /// <summary>
        /// With no event system this stub creates one, whereas Unity's EventSystem.current is null;
        /// the pointer and selection queries below also always report nothing.
        /// </summary>
        public static EventSystem current => mCurrent ? mCurrent : (mCurrent = new GameObject("EventSystem").AddComponent<EventSystem>());
        public GameObject currentSelectedGameObject => null;
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
