// Stand-in for the Unity engine, not Unity itself: objects, components, messages and the frame loop,
// only as far as the game's scripts and a host need them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] types;
        public RequireComponent(params Type[] types) => this.types = types;
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = original.Clone();
            clone.name += "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // Unlike Unity, which gives the clone the original's active state, this stub always
            // switches the clone on.
            clone.SetActive(true);
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // Removal here is immediate and sends no OnDestroy. Unity destroys at the end of the
            // current frame and calls OnDestroy first.
            if (obj is GameObject go) go.Remove();
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.Live.SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool prefab;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene.Add(this);
        }

        internal static IEnumerable<GameObject> Live => scene.Where(g => g.live).ToList();
        internal bool live => scene.Contains(this) && activeInHierarchy && !InPrefab;
        bool InPrefab => prefab || transform.parent != null && transform.parent.gameObject.InPrefab;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Live.FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Live.FirstOrDefault(g => g.tag == tag);

        /// <summary>Keeps this object out of the scene's messages and look-ups; Instantiate clones it in.</summary>
        public void MakePrefab() => prefab = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Activation sends only Awake, and only once. Unity also sends OnEnable on every
            // activation, which this stub never does.
            if (live) Wake();
        }

        void Wake()
        {
            foreach (var c in components.ToArray()) c.Wake();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in required.types)
                    if (!components.Any(t.IsInstanceOfType)) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            foreach (var f in Engine.Fields(type))
                if (f.GetValue(c) == null && typeof(IList).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            components.Add(c);
            if (live) c.Wake();
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles is dropped silently here. Unity's SendMessage
            // logs an error by default when nothing receives it.
            foreach (var c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        internal GameObject Clone()
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = false };
            foreach (var c in components.Where(c => c is not Transform))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                foreach (var f in Engine.Fields(c.GetType())) f.SetValue(n, Engine.Copy(f.GetValue(c)));
                copy.components.Add(n);
            }
            foreach (var child in transform.children)
            {
                var childCopy = child.gameObject.Clone();
                childCopy.transform.SetParent(copy.transform);
                childCopy.transform.position = child.position;
                childCopy.transform.rotation = child.rotation;
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        internal void Remove()
        {
            scene.Remove(this);
            transform.SetParent(null);
            foreach (var child in transform.children.ToArray()) child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awake, started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            Engine.Send(this, "Awake");
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Positions here are world values with no local space, so moving a parent leaves its
        /// children where they were, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        [Obsolete("Takes radians")]
        public void RotateAround(Vector3 axis, float angle) => RotateAround(position, axis, angle * Mathf.Rad2Deg);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        internal readonly List<(string method, float due)> invokes = new List<(string, float)>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(routine);
            if (c.Step()) routines.Add(c);
            return c;
        }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));

        internal void Tick()
        {
            foreach (var r in routines.ToArray())
                if (r.Ready && !r.Step()) routines.Remove(r);
            foreach (var call in invokes.ToArray())
                if (call.due <= Time.time && invokes.Remove(call)) Engine.Send(this, call.method);
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        float due;
        internal Coroutine(IEnumerator routine) => this.routine = routine;
        internal bool Ready => routine.Current is AsyncOperation op ? op.isDone : due <= Time.time;

        internal bool Step()
        {
            try
            {
                if (!routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
            due = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal System.Threading.Tasks.Task task;
        public bool isDone => task.IsCompleted;
    }

    /// <summary>What the host calls to run the game: one call, one frame.</summary>
    public static class Engine
    {
        /// <summary>
        /// Each frame sends only Start, Update and due coroutine and Invoke steps. Unlike Unity, no
        /// LateUpdate or FixedUpdate is ever sent.
        /// </summary>
        public static void Frame(float seconds = 1f / 60)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in behaviours)
                if (b.enabled && b.gameObject.live) Send(b, "Update");
            foreach (var m in Behaviours().OfType<MonoBehaviour>()) m.Tick();
            SceneManager.EndFrame();
        }

        static List<Behaviour> Behaviours() =>
            GameObject.Live.SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled).ToList();

        internal static void Send(Component c, string method, object arg = null)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static object Copy(object value)
        {
            if (value is IList list && value is not Array)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Copy(item));
                return copy;
            }
            if (value == null || value is Object || value is string || value.GetType().IsValueType || !value.GetType().IsDefined(typeof(SerializableAttribute), false))
                return value;
            var plain = RuntimeHelpers.GetUninitializedObject(value.GetType());
            foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(plain, Copy(f.GetValue(value)));
            return plain;
        }
    }
}
