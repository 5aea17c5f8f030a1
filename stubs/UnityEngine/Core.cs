// A stand-in for the Unity engine: objects, components, transforms, coroutines and the frame loop,
// written from what the game's scripts call. Host does the engine's part for a program or a test.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static void Destroy(Object o) => Host.doomed.Add(o);

        public static void DestroyImmediate(Object o) => Host.Remove(o);

        public static void DontDestroyOnLoad(Object o) => Host.kept.Add(o);

        public static T FindObjectOfType<T>() =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Copies the original's GameObject and components. Serialized fields (public or [SerializeField])
        /// are copied; those that point at the original's own GameObject or components point at the copy's.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only this object and its own components are copied, not its children, and Awake
            // waits for the next Host.Frame. Unity clones the whole hierarchy and calls Awake on
            // an active copy during Instantiate.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            List<Component> from = source.components, to = copy.components;
            foreach (Component c in from.Skip(1)) copy.Add(c.GetType());
            for (int i = 1; i < from.Count; i++)
            {
                for (Type t = from[i].GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Host.Declared))
                    {
                        if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                        object value = f.GetValue(from[i]);
                        int at = value is Component component ? from.IndexOf(component) : -1;
                        f.SetValue(to[i], value == source ? copy : at >= 0 ? to[at] : value);
                    }
                }
            }
            return original is GameObject ? copy as T : to[from.IndexOf(original as Component)] as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Awake is not called here but waits for the next Host.Frame, whereas Unity calls it
        /// inside AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// Calls the method of that name, private or public, on each behaviour of this object that has it.
        /// </summary>
        public void SendMessage(string method, params object[] values)
        {
            // An object with no such method is passed over silently, where Unity's default options
            // log an error. All given values are passed as the method's arguments, while Unity
            // passes at most one.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) Host.Call(b, method, values);
        }

        public override string ToString() => name + " (UnityEngine.GameObject)";
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.routines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.routines.Where(c => c.owner == this)) c.done = true;
        }
    }

    /// <summary>
    /// Runs a step a frame: a yielded WaitForSeconds waits that much frame time, a yielded Coroutine
    /// waits for that routine to end, anything else one frame.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        float wait;
        Coroutine waitFor;

        internal void Step()
        {
            if (done || (waitFor != null && !waitFor.done) || (wait -= Time.deltaTime) > 0) return;
            if (!owner || !routine.MoveNext())
            {
                done = true;
                return;
            }
            wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            waitFor = routine.Current as Coroutine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;

        public Vector3 position
        {
            // The position adds only the parent's position, whereas Unity also applies the
            // parent's rotation and scale.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform = newParent;
            position = world;
        }

        /// <summary>
        /// The move is along world axes, whereas Unity's Translate by default moves along the
        /// object's own axes, turned by its rotation.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>
    /// The engine's part: frames, scene-file values and a clean start for each test.
    /// </summary>
    public static class Host
    {
        internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>(), kept = new List<Object>();
        internal static int frames;

        /// <summary>
        /// Awake, Start, FixedUpdate, Update, the coroutines' next steps and LateUpdate; then destroyed
        /// objects leave and a requested scene load happens.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frames++;
            Time.deltaTime = deltaTime;
            Coroutine[] running = routines.ToArray();
            foreach (MonoBehaviour b in Behaviours(false).Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in Behaviours(true).Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once a frame, whatever deltaTime is; Unity runs it on a
            // fixed timestep, zero or more times a frame.
            foreach (string step in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour b in Behaviours(true).Where(b => b.started)) Call(b, step);
            }
            foreach (Coroutine c in running) c.Step();
            foreach (MonoBehaviour b in Behaviours(true).Where(b => b.started)) Call(b, "LateUpdate");
            routines.RemoveAll(c => c.done);
            foreach (Object o in doomed.ToArray()) Remove(o);
            doomed.Clear();
            if (SceneManager.next != null)
            {
                foreach (GameObject g in objects.ToArray().Where(g => !Kept(g))) Remove(g);
                SceneManager.active = SceneManager.next.Value;
                SceneManager.next = null;
            }
        }

        /// <summary>
        /// Puts a value into a field, private [SerializeField] ones included, as a scene file would.
        /// </summary>
        public static void Set(Object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Declared);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Adds a component with its field values given in pairs (name, value), as a scene file would.
        /// </summary>
        public static T Add<T>(GameObject owner, params object[] fields) where T : Component
        {
            T c = owner.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
            return c;
        }

        /// <summary>
        /// Empties the stand-in: objects, prefs, input, scene list, records and save files.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            kept.Clear();
            PlayerPrefs.values.Clear();
            Input.Clear();
            SceneManager.SetBuildList();
            Graphics.blits.Clear();
            Application.quitRequested = false;
            QualitySettings.vSyncCount = 0;
            EventSystem.current = null;
            Time.deltaTime = 0;
            Directory.Delete(Application.persistentDataPath, true);
        }

        internal static void Call(MonoBehaviour b, string method, params object[] values)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : values, null);
        }

        static IEnumerable<MonoBehaviour> Behaviours(bool enabledOnly) =>
            objects.ToArray().SelectMany(g => g.components.ToArray().OfType<MonoBehaviour>())
                .Where(b => b.gameObject.activeInHierarchy && !b.destroyed && (b.enabled || !enabledOnly));

        static bool Kept(GameObject g) => kept.Contains(g) || (g.transform.parent != null && Kept(g.transform.parent.gameObject));

        internal static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is GameObject g && objects.Remove(g))
            {
                foreach (Component part in g.components) part.destroyed = true;
                foreach (GameObject child in objects.ToArray().Where(child => child.transform.parent?.gameObject == g)) Remove(child);
            }
        }
    }
}
