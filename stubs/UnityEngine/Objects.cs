// Stand-in for the Unity engine, not the engine: objects, components and the scene hierarchy, with
// only the members that the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine keeps. A destroyed object compares equal to null with == and !=.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject is destroyed here, at once, with its components and children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) {
                foreach (var each in gameObject.Hierarchy().ToList()) {
                    Engine.Remove(each);
                }
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            foreach (var each in ((GameObject)target).Hierarchy()) {
                each.kept = true;
            }
        }

        /// <summary>
        /// Clones a GameObject with its components, field values and children into the loaded scene,
        /// places it and runs Awake on the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy(null);
            copy.transform.position = position;
            Engine.Awake(copy.Hierarchy().ToList());
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(each => each.activeInHierarchy).SelectMany(each => each.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, kept;

        /// <summary>
        /// The new object joins the loaded scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => Hierarchy().SelectMany(each => each.components.OfType<T>()).FirstOrDefault();

        /// <summary>
        /// Calls the method of that name, private ones too, on each component of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!Receive(methodName, value)) {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal bool Receive(string methodName, object value)
        {
            var received = false;
            foreach (var component in components.ToList()) {
                received |= Engine.Call(component, methodName, value);
            }
            return received;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(each => each.activeInHierarchy && each.tag == tag).ToArray();

        internal IEnumerable<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Hierarchy()));

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            foreach (var component in components.Where(each => each != transform)) {
                var clone = (Component)component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var child in transform.children) {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal object Copy() => MemberwiseClone();
    }

    /// <summary>
    /// A child's position follows its parent's.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;

        public Transform parent
        {
            get => parentTransform;
            set {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }
    }

    /// <summary>
    /// The engine calls Awake, Start, Update and OnTriggerEnter2D by name while the object is active.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public void StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, (IEnumerator)GetType().GetMethod(methodName, Engine.Flags).Invoke(this, null), methodName);

        public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
    }

    /// <summary>
    /// Counts game time, scaled by Time.timeScale.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
