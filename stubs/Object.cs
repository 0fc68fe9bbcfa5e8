// Stand-in for Unity's object model (not the real engine): Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform. The frame loop and message delivery live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;
        string mName;

        public string name {
            get => this is Component c && c.gameObject != null ? c.gameObject.name : mName;
            set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else mName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.isDestroyed, bNull = b is null || b.isDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.isDestroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && isDestroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            // For a child object this stub marks its root, whereas Unity applies DontDestroyOnLoad
            // only to root objects and warns for others.
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindObjectsOfType(type);

        public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, isAsset, keepOnLoad;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag that is not defined is
        /// assigned, and FindGameObjectsWithTag below likewise returns an empty array where Unity
        /// throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.creatingAssets > 0;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !isAsset && !isDestroyed && activeSelfFlag &&
            (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public Animation animation => GetComponent<Animation>();
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public void SetActive(bool value)
        {
            if (activeSelfFlag != value)
                Engine.ChangeHierarchy(this, () => activeSelfFlag = value);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public Component GetComponent(Type type) =>
            components.FirstOrDefault(c => !c.isDestroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) =>
            components.FirstOrDefault(c => !c.isDestroyed && c.GetType().Name == type);
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent(typeof(T));
            if (own != null) return (T)(object)own;
            foreach (var child in transform.children) {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Every primitive gets a SphereCollider and no MeshFilter here, while Unity gives each
        /// shape a mesh and its matching collider, such as a BoxCollider for a cube.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            go.AddComponent<SphereCollider>();
            return go;
        }

        public static GameObject Find(string path) => Engine.Find(path);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.sceneObjects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, options);
        public void BroadcastMessage(string methodName) => Engine.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object value) => Engine.Broadcast(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Broadcast(this, methodName, null, false, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Engine.Broadcast(this, methodName, value, true, options);
        public void SendMessageUpwards(string methodName, object value) => Engine.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => Engine.Upwards(this, methodName, null, false, options);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => gameObject.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        internal void SetEnabled(bool value) => mEnabled = value;
        public bool enabled {
            get => mEnabled;
            set {
                if (mEnabled == value) return;
                mEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.Invoke(this, methodName, time, repeatRate);
    }

    public class Transform : Component, IEnumerable
    {
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 mLocalPosition, mLocalScale = Vector3.one;
        Quaternion mLocalRotation = Quaternion.identity;
        public bool hasChanged = true;

        void Changed()
        {
            hasChanged = true;
            foreach (var child in children) child.Changed();
        }

        public Vector3 localPosition { get => mLocalPosition; set { mLocalPosition = value; Changed(); } }
        public Quaternion localRotation { get => mLocalRotation; set { mLocalRotation = value; Changed(); } }
        public Vector3 localScale { get => mLocalScale; set { mLocalScale = value; Changed(); } }
        public Vector3 lossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);

        public Vector3 position {
            get => mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition);
            set => localPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }
        public Quaternion rotation {
            get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value, Vector3.up); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public Transform parent { get => mParent; set => SetParent(value, true); }
        public Transform root => mParent == null ? this : mParent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == mParent) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Engine.ChangeHierarchy(gameObject, () => {
                mParent?.children.Remove(this);
                mParent = newParent;
                newParent?.children.Add(this);
                if (newParent != null && newParent.gameObject.isAsset)
                    Engine.MakeAsset(gameObject);
            });
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
            }
            Changed();
        }

        internal void Adopt(Transform other)
        {
            mParent = other.mParent;
            if (mParent != null) mParent.children[mParent.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (var child in children) child.mParent = this;
            mLocalPosition = other.mLocalPosition;
            mLocalRotation = other.mLocalRotation;
            mLocalScale = other.mLocalScale;
        }

        /// <summary>
        /// Matches only a direct child's name; Unity's Transform.Find also accepts a
        /// slash-separated path to deeper descendants.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) =>
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);

        public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : rotation * translation;
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Unity measures anchoredPosition from the anchor reference point; here it is simply the
        /// local position.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// The rect assumes a centred pivot and anchors that coincide, so it depends on sizeDelta
        /// alone; for sizeDelta (100, 40) it is (-50, -20, 100, 40).
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
