// Engine stand-in: objects, components, the MonoBehaviour lifecycle, coroutines, Resources and the player
// loop, written from what the game's scripts call. Unity is not rebuilt; the host (the example, a test)
// builds the scene and runs its frames through PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Scene objects sit in one static list that searches, frames and Restart walk, with prefab
    /// trees flagged as assets and skipped; Awake runs on activation, Start and Update only inside
    /// PlayerLoop.RunFrame, and coroutines resume after Update in that same call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal bool m_destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        // Destruction is immediate: OnDestroy runs and the object leaves the scene at once.
        public static void Destroy(Object obj)
        {
            if (obj != null)
                obj.DestroyNow();
        }

        internal virtual void DestroyNow() { m_destroyed = true; }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Components on inactive GameObjects are returned too, unlike Unity, which leaves
            // inactive objects out by default; only prefab trees are skipped.
            return GameObject.s_all.Where(g => !g.IsAsset).SelectMany(g => g.m_components).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        // Copies the GameObject tree of the original with its components and serialized fields; references
        // into the original tree point into the copy. The copy wakes when it is active in the hierarchy.
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            // Unity names the copy after the original with (Clone) appended; here the name stays.
            // Only fields holding an Object, a string or a value type are copied, so lists, arrays
            // and serializable classes keep constructor values, where Unity copies them.
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.CopyTree(map);
            foreach (KeyValuePair<Object, Object> pair in map)
                CopyFields(pair.Key, pair.Value, map);
            copy.transform.SetParent(parent);
            copy.Wake();
            return (T)map[original];
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(Fields))
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                        continue;
                    object value = field.GetValue(from);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                        value = mapped;
                    if (value is Object || value is string || field.FieldType.IsValueType)
                        field.SetValue(to, value);
                }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_asset;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { m_gameObject = this };
            m_components.Add(transform);
            s_all.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool IsAsset { get { return m_asset || (transform.parent != null && transform.parent.gameObject.IsAsset); } }

        public void SetActive(bool value)
        {
            // Unlike Unity, OnEnable and OnDisable are never called here; turning an object on
            // only runs Awake for components that have not had it.
            activeSelf = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.m_gameObject = this;
            m_components.Add(component);
            if (activeInHierarchy && !IsAsset)
                component.WakeUp();
            return component;
        }

        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are searched too, where Unity's GetComponentsInChildren leaves
            // inactive objects out unless told to include them.
            var found = new List<T>(m_components.OfType<T>());
            foreach (Transform child in transform.m_children)
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        // Awake for each component of the tree that is now first active in the hierarchy.
        internal void Wake()
        {
            foreach (Component component in m_components.ToArray())
                if (activeInHierarchy && !IsAsset)
                    component.WakeUp();
            foreach (Transform child in transform.m_children.ToArray())
                child.gameObject.Wake();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in m_components.Where(c => c != transform))
            {
                var copied = (Component)Activator.CreateInstance(component.GetType());
                copied.m_gameObject = copy;
                copy.m_components.Add(copied);
                map[component] = copied;
            }
            foreach (Transform child in transform.m_children)
                child.gameObject.CopyTree(map).transform.SetParent(copy.transform);
            return copy;
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform.m_children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component component in m_components.ToArray())
                component.DestroyNow();
            transform.SetParent(null);
            s_all.Remove(this);
            m_destroyed = true;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

        internal virtual void WakeUp() { }

        internal override void DestroyNow()
        {
            m_gameObject.m_components.Remove(this);
            m_destroyed = true;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return m_parent; } }

        // The position adds the parents' local positions; rotation and scale are not modelled.
        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Transform GetChild(int index) { return m_children[index]; }

        // Keeps the local values, as Instantiate under a parent does.
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position instead, so here a moved
            // child's world position shifts with its new parent.
            if (m_parent != null)
                m_parent.m_children.Remove(this);
            m_parent = newParent;
            if (newParent != null)
                newParent.m_children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (coroutine.Step())
                PlayerLoop.s_coroutines.Add(coroutine);
            return coroutine;
        }

        internal override void WakeUp()
        {
            if (m_awoken)
                return;
            m_awoken = true;
            Call("Awake");
        }

        internal override void DestroyNow()
        {
            if (m_awoken)
                Call("OnDestroy");
            base.DestroyNow();
        }

        // Calls the most derived method of that name, private ones too, as Unity does.
        internal void Call(string method)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info == null)
                    continue;
                try
                {
                    info.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Yielding this counts as a zero wait, like null, so the routine goes on after Update in a
    /// frame run, not at the frame's end as in Unity.
    /// </summary>
    public class WaitForEndOfFrame
    {
    }

    // A running coroutine: it resumes once a frame, after Update, when its wait is over.
    public class Coroutine
    {
        readonly MonoBehaviour m_owner;
        readonly IEnumerator m_routine;
        float m_resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }

        internal bool Alive { get { return m_owner != null && m_owner.gameObject.activeInHierarchy; } }
        internal bool Ready { get { return Time.time >= m_resumeAt; } }

        internal bool Step()
        {
            if (!m_routine.MoveNext())
                return false;
            var wait = m_routine.Current as WaitForSeconds;
            m_resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Text files under the Resources folder shipped beside the game, and prefabs that the host registers.
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        // Register the prefab before adding its components: a prefab never wakes, its instances do.
        public static void Register(string path, GameObject prefab)
        {
            prefab.m_asset = true;
            s_prefabs[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab;
            if (s_prefabs.TryGetValue(path, out prefab))
                return prefab as T;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : (Object)Activator.CreateInstance(typeof(T));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return (T)asset;
        }
    }

    // The host's side of the engine: it runs the frames, sets serialized fields as a scene load would, and
    // starts the engine again from an empty scene.
    public static class PlayerLoop
    {
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();

        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Running())
                if (!behaviour.m_started)
                {
                    behaviour.m_started = true;
                    behaviour.Call("Start");
                }
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.m_started)
                    behaviour.Call("Update");
            // A coroutine started in Start or Update is already in this copy and a zero wait is
            // ready at once, so a routine yielding null goes on in that same frame, where Unity
            // resumes it the next frame.
            foreach (Coroutine coroutine in s_coroutines.ToArray())
                if (!coroutine.Alive || (coroutine.Ready && !coroutine.Step()))
                    s_coroutines.Remove(coroutine);
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return GameObject.s_all.Where(g => !g.IsAsset).SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToArray()
                .Where(b => b != null && b.enabled && b.gameObject.activeInHierarchy);
        }

        public static void SetField(Object target, string fieldName, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(fieldName, Object.Fields);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }

        // As after the app restarts: an empty scene, no prefabs, the clocks and the volume as at start.
        public static void Restart()
        {
            foreach (GameObject root in GameObject.s_all.Where(g => g.transform.parent == null).ToArray())
                Object.Destroy(root);
            Resources.s_prefabs.Clear();
            s_coroutines.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = AudioListener.volume = 1;
            RenderTexture.active = null;
            Application.openedURLs.Clear();
        }
    }
}
