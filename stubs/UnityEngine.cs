// Stands in for the Unity engine: the members the scripts call, and the frames and scenes the host runs; it renders and simulates nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return original.Copy(parent, original.name + "(Clone)");
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// The delay t is ignored: the whole tree is marked destroyed and unhooked at once, whereas
        /// Unity destroys it after t seconds and never before the current frame's updates end.
        /// </summary>
        public static void Destroy(GameObject obj, float t)
        {
            foreach (GameObject o in obj.Tree(true))
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            obj.transform.Detach();
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return SceneManager.roots.ToArray().SelectMany(r => r.gameObject.Tree(includeInactive)).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.roots.Add(transform);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform { get; }

        /// <summary>
        /// Deactivating sends no OnDisable, and activating sends OnEnable only to this object's own
        /// components, while Unity also notifies the components in the now-active children.
        /// </summary>
        public void SetActive(bool value)
        {
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling)
            {
                SendMessage("OnEnable");
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A missing method is skipped silently, and each distinct exception text is printed only
        /// once, whereas Unity's default SendMessage logs an error when no component receives the
        /// call.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                component.Call(methodName, value);
            }
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeSelf)
            {
                return Enumerable.Empty<GameObject>();
            }
            return transform.children.ToArray().SelectMany(c => c.gameObject.Tree(includeInactive)).Prepend(this);
        }

        internal GameObject Copy(Transform parent, string copyName)
        {
            GameObject copy = new GameObject(copyName) { tag = tag, activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                // The clone is shallow, so its fields still point at the original's objects,
                // whereas Unity remaps references inside the copied hierarchy to the new copies.
                Component clone = component.Clone();
                clone.gameObject = copy;
                clone.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform, child.name);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        readonly HashSet<string> reported = new HashSet<string>();
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }

        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                if (reported.Add(e.InnerException.Message))
                {
                    Console.Error.WriteLine(e.InnerException);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike in Unity: world position is only
            // the parent's position plus localPosition.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            Detach();
            parent = p;
            (p == null ? SceneManager.roots : p.children).Add(this);
            position = world;
        }

        internal void Detach()
        {
            (parent == null ? SceneManager.roots : parent.children).Remove(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string n)
        {
            // Finds only a direct child with exactly this name, whereas Unity's Transform.Find
            // also follows slash-separated paths.
            return children.Find(c => c.name == n);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void Translate(float x, float y, float z)
        {
            localPosition += rotation * new Vector3(x, y, z);
        }

        public void Rotate(float x, float y, float z)
        {
            // Only the y turn is kept, whereas Unity rotates about all three axes.
            rotation.angle += y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    // Turns about the y axis only, the one turn the scripts make.
    public struct Quaternion
    {
        internal float angle;

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.angle * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(r) + v.z * Math.Sin(r)), v.y, (float)(v.z * Math.Cos(r) - v.x * Math.Sin(r)));
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;

        public bool Contains(Vector3 p)
        {
            return Math.Abs(p.x - center.x) <= extents.x && Math.Abs(p.y - center.y) <= extents.y && Math.Abs(p.z - center.z) <= extents.z;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual Vector3 extents => default;
        public Bounds bounds => new Bounds { center = transform.position, extents = extents };
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 extents => size * 0.5f;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Object.FindObjectsOfType<Collider>().Any(c => c.enabled && !c.bounds.Contains(origin)
                && Enumerable.Range(0, (int)(maxDistance * 100) + 1).Any(i => c.bounds.Contains(origin + direction * (i / 100f))));
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(float x, float y, float z)
        {
            // The force goes straight into velocity, ignoring mass, time and force mode, unlike
            // Unity, which applies it during the physics step.
            velocity += new Vector3(x, y, z);
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public string state;

        public void SetBool(string n, bool value) => parameters[n] = value ? 1 : 0;
        public bool GetBool(string n) => parameters.GetValueOrDefault(n) != 0;
        public void SetFloat(string n, float value) => parameters[n] = value;
        public void Play(string stateName) => state = stateName;

        internal override Component Clone()
        {
            Animator copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, float>(parameters);
            return copy;
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip c) => played.Add(c);
    }

    public class Canvas : Behaviour
    {
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A fixed sixtieth of a second scaled by timeScale, whereas Unity measures each real
        /// frame.
        /// </summary>
        public static float deltaTime => timeScale / 60;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VikingGame");
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting, and nothing exits, whereas Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (Action call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3? destination;

        public float remainingDistance => destination is Vector3 d ? Vector3.Distance(transform.position, d) : 0;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Update()
        {
            float left = remainingDistance - stoppingDistance;
            if (destination is Vector3 d && left > 0)
            {
                transform.position += (d - transform.position) * (Math.Min(speed * Time.deltaTime, left) / remainingDistance);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Transform> roots = new List<Transform>();

        /// <summary>
        /// The scene is rebuilt at once by the action registered under its name, whereas Unity
        /// finishes loading it in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (Transform root in roots.ToArray())
            {
                Object.Destroy(root.gameObject, 0);
            }
            scenes[sceneName]();
            foreach (Behaviour behaviour in Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled))
            {
                behaviour.Call("OnEnable");
            }
        }

        public static void RunFrame()
        {
            Behaviour[] live = Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled).ToArray();
            foreach (Behaviour behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (Behaviour behaviour in live.Where(b => b != null && b.enabled && b.gameObject.activeInHierarchy))
            {
                behaviour.Call("Update");
            }
            Input.keysDown.Clear();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
