// Stand-in for the Unity engine (UnityEngine): objects, components, messages, coroutines, time and
// Instantiate, run by the host (the example and the tests) frame by frame. Not Unity: nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// The argument is cast to GameObject, so destroying a component throws
        /// InvalidCastException here; Unity's Destroy removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) { Host.Destroy((GameObject)obj, t); }

        /// <summary>
        /// A component throws InvalidCastException here; Unity also accepts a component and keeps
        /// its whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object { return Host.Live<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Host.Live<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, asset;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Host.Attach(this, transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool IsAsset { get { return transform.root.gameObject.asset; } }

        public bool CompareTag(string value) { return tag == value; }

        public T AddComponent<T>() where T : Component { return (T)Host.AddComponent(this, typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return new T[0];
            }
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                Host.Activate(transform, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// Read-only here; Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, which Unity sends whenever
        /// enabled changes.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutines(c => c.routine == routine); }
        public void StopAllCoroutines() { Host.StopCoroutines(c => c.owner == this); }
        public void Invoke(string methodName, float time) { Host.invokes.Add(Tuple.Create(this, methodName, Time.time + time)); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public Transform root { get { return parent == null ? this : parent.root; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        /// <summary>
        /// Read-only here; Unity's localEulerAngles can also be set.
        /// </summary>
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }

        /// <summary>
        /// The parents' localScale is left out, unlike Unity: under a parent scaled by 2, a child
        /// at local x 1 sits 1 unit from it here and 2 units in Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        internal void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = null;
        }

        internal void Attach(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool was = gameObject.activeInHierarchy;
            Detach();
            if (newParent != null)
            {
                Attach(newParent);
            }
            position = worldPosition;
            rotation = worldRotation;
            if (was != gameObject.activeInHierarchy)
            {
                Host.Activate(this, !was);
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The header text and the range bounds are dropped; Unity keeps them for the Inspector.
    /// </summary>
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SpaceAttribute : Attribute { }

    /// <summary>
    /// Does Unity's part for the host: builds scenes with deferred Awake, runs frames at 60 a second
    /// (physics, Start and Update, coroutines, Invoke, tweens, destroys, scene loads).
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Tuple<GameObject, float>> destroys = new List<Tuple<GameObject, float>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static List<MonoBehaviour> building;
        static int frameCount;

        /// <summary>What is made inside build gets Awake and OnEnable once build returns, in the order it was made.</summary>
        public static void Build(Action build)
        {
            var made = building = new List<MonoBehaviour>();
            build();
            building = null;
            foreach (var mb in made.Where(m => !m.destroyed && !m.gameObject.IsAsset && m.gameObject.activeInHierarchy))
            {
                Wake(mb);
            }
        }

        /// <summary>Makes the object a prefab: outside the scene, no messages, found by no Find call.</summary>
        public static GameObject Asset(GameObject go)
        {
            go.asset = true;
            return go;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Physics2D.Step(Time.deltaTime);
            // Only Start and Update are sent each frame; FixedUpdate and LateUpdate, which Unity
            // also calls, are never sent.
            foreach (var mb in Live<MonoBehaviour>().ToList())
            {
                // Start goes to every script on an active object, even one with enabled set to
                // false; Unity waits until the script is enabled.
                if (!mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
                if (mb.isActiveAndEnabled)
                {
                    Send(mb, "Update");
                }
            }
            foreach (var routine in routines.ToList())
            {
                if (!routine.done && Ready(routine))
                {
                    Step(routine);
                }
            }
            routines.RemoveAll(r => r.done);
            foreach (var call in invokes.Where(i => i.Item3 <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.Item1.isActiveAndEnabled)
                {
                    Send(call.Item1, call.Item2);
                }
            }
            DG.Tweening.Tween.StepAll();
            foreach (var item in destroys.Where(d => d.Item2 <= Time.time).ToList())
            {
                destroys.Remove(item);
                DestroyNow(item.Item1);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Ends everything, kept objects too, and sets time, input and saved values back.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            DG.Tweening.Tween.running.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            Input.touches = new Touch[0];
            Physics2D.gravity = new Vector2(0f, -9.81f);
            PlayerPrefs.values.Clear();
            SceneManagement.SceneManager.LoadScene(null);
            GoogleMobileAds.Api.AdRequest.FailToLoad = false;
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
            Advertisements.Advertisement.isInitialized = true;
            Advertisements.Advertisement.notReadyPlacement = null;
        }

        internal static IEnumerable<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy && !o.IsAsset).SelectMany(o => o.components.OfType<T>());
        }

        internal static void Attach(GameObject go, Component component)
        {
            component.gameObject = go;
            go.components.Add(component);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            foreach (var field in SerializedFields(type).Where(f => f.GetValue(component) == null))
            {
                Type t = field.FieldType;
                if (t == typeof(string))
                {
                    field.SetValue(component, string.Empty);
                }
                else if (t.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if ((t.IsSerializable || t.IsGenericType) && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    field.SetValue(component, Activator.CreateInstance(t));
                }
            }
            Attach(go, component);
            var mb = component as MonoBehaviour;
            if (mb != null && go.activeInHierarchy && !go.IsAsset)
            {
                Wake(mb);
            }
            return component;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (building != null)
            {
                if (!building.Contains(mb))
                {
                    building.Add(mb);
                }
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.live && !mb.destroyed && mb.isActiveAndEnabled)
            {
                mb.live = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Activate(Transform t, bool active)
        {
            if (t.gameObject.IsAsset)
            {
                return;
            }
            foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (active)
                {
                    Wake(mb);
                }
                else
                {
                    StopCoroutines(c => c.owner == mb);
                    if (mb.live)
                    {
                        mb.live = false;
                        Send(mb, "OnDisable");
                    }
                }
            }
            foreach (var child in t.children.Where(c => c.gameObject.activeSelf).ToList())
            {
                Activate(child, active);
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source.transform, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (var field in SerializedFields(pair.Key.GetType()))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            if (copy.activeSelf)
            {
                Activate(copy.transform, true);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(Transform source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.gameObject.tag, layer = source.gameObject.layer, activeSelf = source.gameObject.activeSelf };
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            map[source.gameObject] = go;
            map[source] = go.transform;
            foreach (var component in source.gameObject.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                Attach(go, copy);
                map[component] = copy;
            }
            foreach (var child in source.children)
            {
                CopyTree(child, map).transform.Attach(go.transform);
            }
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var list = value as IList;
            if (list == null)
            {
                // Any other reference value, such as an instance of a [Serializable] class, is
                // returned as it is, so the original and the clone share it; Unity's Instantiate
                // gives the clone its own copy.
                return value;
            }
            IList copy = value is Array ? (IList)Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (copy is Array)
                {
                    copy[i] = Remap(list[i], map);
                }
                else
                {
                    copy.Add(Remap(list[i], map));
                }
            }
            return copy;
        }

        internal static void Destroy(GameObject go, float delay)
        {
            destroys.Add(Tuple.Create(go, Time.time + delay));
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Activate(go.transform, false);
            }
            go.transform.Detach();
            DestroyTree(go.transform);
        }

        static void DestroyTree(Transform t)
        {
            foreach (var child in t.children.ToList())
            {
                DestroyTree(child);
            }
            foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken))
            {
                Send(mb, "OnDestroy");
            }
            t.gameObject.components.ForEach(c => c.destroyed = true);
            t.gameObject.destroyed = true;
            objects.Remove(t.gameObject);
        }

        /// <summary>
        /// The routine runs to its first yield even on an inactive object and is then ended by
        /// Ready; Unity refuses to start it there and logs an error.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (var coroutine in routines.Where(match))
            {
                coroutine.done = true;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return false;
            }
            var child = c.wait as Coroutine;
            return child != null ? child.done : frameCount > c.frame && Time.time >= c.resumeAt;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogError(e);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            var wait = c.wait as WaitForSeconds;
            c.resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
        }

        /// <summary>Calls a message by name on each script of the object, private ones too, as Unity does.</summary>
        internal static void SendAll(GameObject go, string message, object arg)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(mb, message, arg);
            }
        }

        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var key = Tuple.Create(mb.GetType(), message);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            if (method == null || mb.destroyed)
            {
                return;
            }
            try
            {
                // A Start or other message declared as IEnumerator returns its enumerator here,
                // and the enumerator is dropped, so its body never runs; Unity runs such a message
                // as a coroutine.
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
