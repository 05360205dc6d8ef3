// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members that src/ and the
// example call, and the player's frame loop (Engine), which the host in example/ drives.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// In this stub, destruction is immediate: the object leaves the scene, is unparented and
        /// takes its children with it. Unity delays destruction to the end of the frame. This stub
        /// also handles only GameObjects, while Unity can destroy a single component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.destroyed = true;
            Engine.scene.Remove(go);
            go.transform.parent = null;
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
        }

        // The clone joins the loaded scene with a copy of each component's fields, and no children.
        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.transform.position = original.transform.position;
            foreach (Component c in original.components)
                if (!(c is Transform)) clone.Attach(c.Copy());
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        /// <summary>
        /// This stub accepts any tag, such as "next1". Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// In this stub, SetActive only sets the flag. Unity also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T) return (T)c;
            return null;
        }

        /// <summary>
        /// In this stub, AddComponent calls neither Awake nor OnEnable, unlike Unity. Start comes
        /// from Engine.Frame on the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T) found.Add((T)c);
            return found.ToArray();
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.Find(go => go.name == name && go.activeInHierarchy);
        }

        // Calls the method on every component that has one, as Unity does.
        public void SendMessage(string methodName)
        {
            // In this stub, a message with no receiver is ignored. Unity's default SendMessage
            // logs an error for it.
            foreach (Component c in components.ToArray()) Engine.Call(c, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// In this stub, printed messages go into Engine.log, which the host prints as "said:"
        /// lines. Unity writes them to its console.
        /// </summary>
        public static void print(object message) { Engine.log.Add(message.ToString()); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.nextLevel = name; }
        public static void Quit() { Engine.quit = true; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public void PlayOneShot(AudioClip clip)
        {
            if (!mute) MonoBehaviour.print("sound: " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) { integers[name] = value; }
        /// <summary>
        /// In this stub, an unknown parameter quietly gives 0. Unity also logs a warning.
        /// </summary>
        public int GetInteger(string name) { int value; integers.TryGetValue(name, out value); return value; }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.integers = new Dictionary<string, int>(integers);
            return copy;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class BoxCollider2D : Behaviour { }

    // The player's part, driven by the host: the loaded scene's objects, Invoke and coroutine timers in game time,
    // the keys held, the level asked for, Quit, and what print said.
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static readonly List<string> log = new List<string>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static string nextLevel;
        public static bool quit;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Timer> timers = new List<Timer>();
        static float now;
        static int frame;

        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due;
            public int frame;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            timers.Add(new Timer { owner = owner, method = method, due = now + delay, frame = frame });
        }

        // A coroutine runs at once up to its first yield, then on later frames once its WaitForSeconds is over.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Resume(new Timer { owner = owner, routine = routine });
        }

        static void Resume(Timer timer)
        {
            if (!timer.routine.MoveNext()) return;
            WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
            timer.due = now + (wait == null ? 0 : wait.seconds);
            timer.frame = frame;
            timers.Add(timer);
        }

        // The scene's objects go; statics stay.
        public static void Unload()
        {
            foreach (GameObject go in scene.ToArray()) Object.Destroy(go);
            timers.Clear();
            started.Clear();
            nextLevel = null;
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour b in Running())
                if (started.Add(b)) Call(b, "Start");
            foreach (MonoBehaviour b in Running())
                if (started.Contains(b)) Call(b, "Update");
            foreach (Timer t in timers.ToArray())
            {
                if (t.frame == frame || t.due > now || !timers.Remove(t) || t.owner.gameObject.destroyed) continue;
                if (t.routine == null) Call(t.owner, t.method);
                else Resume(t);
            }
            foreach (MonoBehaviour b in Running()) Call(b, "OnGUI");
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                        if (b.enabled) running.Add(b);
            return running;
        }

        static MethodInfo Method(Component c, string name)
        {
            return c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                         null, System.Type.EmptyTypes, null);
        }

        public static bool Has(Component c, string method) { return Method(c, method) != null; }

        // Calls a message such as Start, OnClick or an Invoke'd method by name, as Unity does.
        public static void Call(Component c, string method)
        {
            MethodInfo m = Method(c, method);
            if (m != null && !c.gameObject.destroyed) m.Invoke(c, null);
        }
    }
}
