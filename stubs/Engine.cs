// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, Collider, CharacterController and Camera. Unity itself cannot run here;
// the host (example/) builds scenes from these and calls the scripts' messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        /// <summary>
        /// Only a null reference tests false here; in Unity a destroyed object also tests false,
        /// and == is overloaded to match.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // A shallow copy: a cloned GameObject shares its component list and transform and is
            // not added to All, whereas Unity copies the object with its components and children
            // into the scene.
            return (Object)original.MemberwiseClone();
        }

        /// <summary>How the engine delivers a message: the named method of the script, public or
        /// not, inherited ones included. Returns false when the script has no such method.</summary>
        public static bool CallMethod(object target, string method, params object[] args)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                try { m.Invoke(target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return true;
            }
            return false;
        }
    }

    public class GameObject : Object
    {
        /// <summary>Every object of the loaded scenes; the host drops a scene by removing its objects.</summary>
        public static readonly List<GameObject> All = new List<GameObject>();
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public string tag = "Untagged";
        public int layer;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            All.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unlike Unity, changing the active state here calls no OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script handles is dropped silently; with Unity's default option, a
            // message that has no receiver logs an error.
            foreach (var c in components.ToArray())
                if (value == null) CallMethod(c, methodName); else CallMethod(c, methodName, value);
        }

        public static GameObject Find(string name) => All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => All.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Collider collider => GetComponent<Collider>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>The first T on this object or an active child, depth first.</summary>
        public T GetComponentInChildren<T>() where T : class
        {
            if (!gameObject.activeInHierarchy) return null;
            return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.WriteLine(message);

        /// <summary>Runs the coroutine to its end at once.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Only a yielded IEnumerator is run, inline; any other yielded value is ignored, where
            // Unity would wait.
            while (routine.MoveNext())
                if (routine.Current is IEnumerator inner) StartCoroutine(inner);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        public readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        public Transform root => parent == null ? this : parent.root;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? local : parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    /// <summary>An axis-aligned box with the transform's position and scale.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 min => transform.position - transform.lossyScale / 2;
        public Vector3 max => transform.position + transform.lossyScale / 2;
    }

    public class CharacterController : Collider
    {
        /// <summary>Set by the host: whether the player stands on something.</summary>
        public bool isGrounded = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 1;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 p)
        {
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var d = new Vector3((p.x / Screen.width - 0.5f) * 2 * t * aspect, (p.y / Screen.height - 0.5f) * 2 * t, 1);
            return new Ray(transform.position, transform.rotation * d);
        }

        /// <summary>For the orthographic UI camera: viewport (0..1) to world units.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float aspect = (float)Screen.width / Screen.height;
            return transform.position + new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);
        }
    }
}
