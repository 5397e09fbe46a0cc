// Stand-in for the Unity engine (no engine here): only the members that the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Send(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class Transform
    {
        public Vector3 localPosition;
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public readonly string name;
        public readonly Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        // Unity's truth test: an object that exists is true
        public static implicit operator bool(GameObject gameObject) => gameObject != null;

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.activeSelf && o.name == name);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Calls a method by name on each script, as the engine calls its messages
        public void Call(string method, params object[] args)
        {
            foreach (var script in components.OfType<MonoBehaviour>())
            {
                script.Send(method, args);
            }
        }
    }

    // The engine's player loop, which the host drives
    public static class Engine
    {
        public static void Clear() => GameObject.all.Clear();

        // Start once, then Update, on the scripts of each active object
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            // Unlike Unity, which also sends Awake and OnEnable and skips disabled scripts, this
            // stub sends only Start and Update and has no per-script enabled flag.
            var scripts = GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            foreach (var script in scripts.Where(s => s.gameObject.activeSelf))
            {
                script.Send("Update");
            }
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator /(Vector2 a, Vector2 b) => new Vector2(a.x / b.x, a.y / b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(Vector2 position, Vector2 size)
        {
            x = position.x;
            y = position.y;
            width = size.x;
            height = size.y;
        }

        // Moves the rect so that its centre stands there
        public Vector2 center
        {
            set
            {
                x = value.x - width / 2;
                y = value.y - height / 2;
            }
        }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    /// <summary>
    /// Unity's Camera.main finds an enabled camera tagged MainCamera; main here takes the first
    /// camera on any active object and ignores tags.
    /// </summary>
    public class Camera : Component
    {
        public Rect rect;

        // The first camera among the active objects
        public static Camera main => GameObject.all.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    // The host sets the screen's size, the frame's time and what the user holds
    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height can only be read; here they are fields the host sets,
        /// starting at 1920 by 1080.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode
    {
        None,
        E,
        Q
    }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static KeyCode heldKey;

        /// <summary>
        /// Unity smooths keyboard axes and throws for an axis name that is not set up. Here the
        /// host's value comes back as is, and an unknown name gives 0.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

        public static bool GetKey(KeyCode key) => key == heldKey;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }

    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.UIElements
{
    public class Button
    {
        public event Action clicked;

        // The user's click, which the host makes
        public void Click() => clicked?.Invoke();
    }
}
