// Stand-in for the Unity engine: objects, components, scripts and the transform hierarchy.
// A destroyed object compares equal to null and is false in a test, as in the engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only a GameObject is passed on from Destroy; any other object reaches Engine.Destroy as
    /// null. Unity removes a component on its own.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Gone(Object o) => o is null || o.destroyed;

        public static implicit operator bool(Object o) => !Gone(o);
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject with its children and components, or a component's object,
        /// returning the same component of the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Copy(original, position, rotation);

        /// <summary>Removes the object at the end of the frame, or t seconds later; the earliest
        /// request wins.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj as GameObject, t);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, prefab;

        public string tag = "Untagged";
        public override string name { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;

        /// <summary>Host side: a new active object at the scene's root.</summary>
        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool inPrefab => transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh(this);
        }

        /// <summary>Host side. On an active object of the scene the script wakes at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (component is MonoBehaviour script)
            {
                Engine.Serialize(script);
            }
            Engine.Refresh(this);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.ToArray().SelectMany(child => child.gameObject.Tree()));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// The search walks up the parents without checking whether each object is active. Unity's
        /// GetComponentInParent, called without includeInactive, returns a component only from an
        /// active object.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// This is plain string equality, so a tag that is not defined just gives false. Unity
        /// reports an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>Calls the named method, whatever its visibility, on every script of an active
        /// object; the host delivers physics contacts this way.</summary>
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value);

        public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, enabledNow, started;

        /// <summary>Runs the routine to its first yield; it ends with its object.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        /// <summary>
        /// This writes to standard output, where Unity sends it to its log. The menu tests capture
        /// Console.Out to read it.
        /// </summary>
        public static void print(object message) => System.Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        internal Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        internal Transform root => parentTransform is null ? this : parentTransform.root;
        Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set => localPosition = parentTransform is null ? value
                : Vector3.Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 up => rotation * new Vector3(0f, 1f, 0f);

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = parent is null ? worldScale : Vector3.Divide(worldScale, parent.lossyScale);
            }
            Engine.Refresh(gameObject);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        /// <summary>Turns about the object's own axes, in degrees.</summary>
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }
}
