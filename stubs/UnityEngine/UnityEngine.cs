// A stand-in for the Unity engine, not the engine itself: only the members that src/ and the start
// in example/ use. It draws and plays nothing; it writes to the console each change of a shown
// value as "<object name>: <value>", each sound played and each Debug.Log line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        public Transform transform = new Transform();
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Add(behaviour);
            }
            return component;
        }

        /// <summary>
        /// A Transform is not in the list, so GetComponent&lt;Transform&gt;() gives null here,
        /// unlike Unity, which returns the object's transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform
    {
        public Vector3 position;
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
            => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    // A component that shows a value; each change is written to the console.
    public class Shown<T> : Component
    {
        T shown;

        protected T Value
        {
            get => shown;
            set
            {
                if (!Equals(shown, value))
                {
                    Console.WriteLine(name + ": " + value);
                }
                shown = value;
            }
        }
    }

    public class TextMesh : Shown<string>
    {
        public string text { get => Value; set => Value = value; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine(name + ": plays " + clip.name);
    }

    public enum KeyCode
    {
        Space,
        Escape,
    }

    public static class Input
    {
        // Keys pressed or released by the start go down or up on the next frame.
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();

        public static void Press(KeyCode key) => nextDown.Add(key);

        public static void Release(KeyCode key) => nextUp.Add(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void NextFrame()
        {
            (down, nextDown) = (nextDown, down);
            (up, nextUp) = (nextUp, up);
            nextDown.Clear();
            nextUp.Clear();
        }
    }

    public static class Time
    {
        public static float timeSinceLevelLoad, deltaTime;
    }

    public static class Application
    {
        public static bool quitCalled { get; private set; }

        /// <summary>
        /// This only sets the flag that the start's loop reads, whereas in a Unity player Quit
        /// shuts the application down.
        /// </summary>
        public static void Quit() => quitCalled = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    // The engine's part: scenes built by name; a frame calls Start once, then Update, by name.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            unstarted.Add(behaviour);
        }

        internal static void Load(string scene)
        {
            behaviours.Clear();
            unstarted.Clear();
            Time.timeSinceLevelLoad = 0f;
            scenes[scene]();
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour behaviour in unstarted)
            {
                Call(behaviour, "Start");
            }
            unstarted.Clear();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
        }

        /// <summary>
        /// Only Start and Update are called here; Unity also calls Awake and OnEnable when a
        /// component is added, which this stub never does.
        /// </summary>
        static void Call(MonoBehaviour behaviour, string method) => behaviour.GetType()
            .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(behaviour, null);
    }
}

namespace UnityEngine.UI
{
    public class Text : Shown<string>
    {
        public string text { get => Value; set => Value = value; }
    }

    public class Image : Shown<Color>
    {
        public Color color { get => Value; set => Value = value; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is built at once, inside this call, while Unity finishes loading it on a later
        /// frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
