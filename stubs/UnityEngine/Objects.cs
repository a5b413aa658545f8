// stand-in for the Unity engine: objects, components, the behaviour lifecycle and coroutines,
// only what the game's scripts call; Engine plays the engine's own part for the start and the tests
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // copies the original's components into a new object, keeping its active state
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Copies shallowly and skips children; Unity clones the whole hierarchy and copies
            // serialized values.
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.Attach(clone);
            }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.Active<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // positions add up along the parents; a rotation turns only its own object
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // keeps the world position
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
            }
        }

        // the children, as in foreach (Transform child in transform)
        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public enum PrimitiveType { Sphere, Cube }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // the components of a type on the objects active in the scene, in the scene's order
        internal static IEnumerable<T> Active<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        // a behaviour added to an active object awakes at once
        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Call("Awake");
            }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: a behaviour added while inactive never awakes, unlike Unity,
            // which awakes it on activation.
            activeSelf = value;
        }

        // a unit cube or a sphere of diameter 1, with a renderer and a collider of that shape
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject primitive = new GameObject(type.ToString());
            primitive.AddComponent<Renderer>();
            primitive.AddComponent<Collider>().sphere = type == PrimitiveType.Sphere;
            return primitive;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // runs the routine to its first yield now; Engine.Frame resumes it
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (routine.MoveNext())
            {
                Coroutine.running.Add(coroutine);
            }
            return coroutine;
        }

        // calls a message such as Start or Update, where the script has it
        internal void Call(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    // the engine's own side, for the start and the tests only
    public static class Engine
    {
        // Start once on each new active behaviour, then Update on each started one, then the coroutines
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in GameObject.Active<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in GameObject.Active<MonoBehaviour>().Where(b => b.started).ToList())
            {
                behaviour.Call("Update");
            }
            foreach (Coroutine coroutine in Coroutine.running.ToList())
            {
                WaitUntil wait = coroutine.routine.Current as WaitUntil;
                // An inactive owner pauses the coroutine; Unity stops coroutines when their object
                // is deactivated.
                bool waiting = !coroutine.owner.gameObject.activeInHierarchy || (wait != null && !wait.predicate());
                if (!waiting && !coroutine.routine.MoveNext())
                {
                    Coroutine.running.Remove(coroutine);
                }
            }
        }

        // one frame with the left mouse button pressed
        public static void Click()
        {
            Input.leftButtonDown = true;
            Frame();
            Input.leftButtonDown = false;
        }

        // empties the scene: its objects and their coroutines
        public static void Clear()
        {
            GameObject.scene.Clear();
            Coroutine.running.Clear();
        }
    }
}
