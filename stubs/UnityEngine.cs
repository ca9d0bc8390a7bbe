// Stand-in for the Unity engine (namespaces UnityEngine, UnityEngine.Events, UnityEngine.SceneManagement).
// There is no rendering, physics or sound output. It keeps what the scripts rely on: the GameObject
// hierarchy and the script lifecycle (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy and the application messages), Instantiate, Destroy at the end of the frame,
// Invoke on simulated time, PlayerPrefs kept in a file, Resources that the host registers, a plain
// reversible camera mapping, and the host side (Engine): the frame loop, clicks and drags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Only a GameObject can be cloned here, because a component passed in fails its cast to
        /// GameObject. Unity's Instantiate instead clones that component's GameObject and returns
        /// the matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Engine.Clone((GameObject)(Object)original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Engine.Clone((GameObject)(Object)original, position, rotation);
        }

        /// <summary>
        /// Only GameObjects are queued, so any other Object, such as a single component, stays in
        /// place. In Unity, destroying a component removes just that component at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.roots.ToArray().SelectMany(r => Engine.Subtree(r.gameObject)).Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        [NonSerialized] internal Transform self;

        // As in Unity, a destroyed object's transform can no longer be reached.
        public Transform transform => destroyed ? throw new MissingReferenceException("The GameObject " + name + " has been destroyed but is still accessed.") : self;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.roots.Add(transform);
            foreach (Type type in components)
                if (type != typeof(RectTransform))
                    AddComponent(type);
        }

        internal GameObject(GameObject original, Transform transform)
        {
            name = original.name;
            tag = original.tag;
            activeSelf = original.activeSelf;
            Attach(transform);
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            if (component is Transform t)
                self = t;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                Engine.Sync(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();


        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Engine.Refresh(this);
        }

        /// <summary>
        /// A script without the named method is skipped silently. Unity's SendMessage, with its
        /// default RequireReceiver option, logs an error when no component has the method.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                Engine.Send(behaviour, methodName);
        }

        /// <summary>
        /// The name must match exactly. Unity also reads a name containing '/' as a path through
        /// the hierarchy, which this stub does not.
        /// </summary>
        public static GameObject Find(string name) => Engine.FindActive(go => go.name == name);

        /// <summary>
        /// Tags are compared as plain strings, so a tag that is not defined gives null here. Unity
        /// throws when asked for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.FindActive(go => go.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();

    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is only a stored flag. Turning it off neither sends OnDisable nor stops Start, the
        /// updates or invokes, since the engine checks only whether the object is active in the
        /// hierarchy. Unity skips a disabled script's Start and updates and sends it OnDisable and
        /// OnEnable as the flag changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, isOn, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // Translation follows the parent; rotation and scale are stored, not composed.
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            (parentTransform == null ? Engine.roots : parentTransform.children).Remove(this);
            parentTransform = parent;
            (parent == null ? Engine.roots : parent.children).Add(this);
            if (worldPositionStays)
                position = world;
            Engine.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is taken as the x and y of localPosition. In Unity it is the pivot's offset from
        /// the anchor reference point, which equals localPosition only when that point lies at the
        /// parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    // Rotations are kept as Euler angles: the stand-in stores them and never composes them.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0, 1);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Min(params float[] values) => values.Length == 0 ? 0 : values.Min();
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        // The maximum is exclusive; an empty range gives the minimum.
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, whereas Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Both are the fixed 1/60 s frame length, and FixedUpdate runs exactly once per frame. In
        /// Unity, deltaTime is the measured length of the last frame, the default fixed step is
        /// 0.02 s, and FixedUpdate may run zero or several times in a frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Set by the host: the pointer, its button and the touches of the current frame.
    public static class Input
    {
        public static Vector3 mousePosition { get; set; } = new Vector3(Camera.Width / 2, Camera.Height / 2, 0);
        internal static bool mouseHeld;
        internal static readonly List<Touch> touches = new List<Touch>();

        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

        // The host has no keyboard, so no key ever goes down.
        public static bool GetKeyDown(KeyCode key) => false;

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];
    }

    public class Camera : Behaviour
    {
        internal const float Width = 720, Height = 1280;

        /// <summary>
        /// The first active object tagged MainCamera is taken, and null comes back if it has no
        /// Camera, even when another tagged object has one. Unity returns the first enabled Camera
        /// carrying that tag.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // A plain reversible mapping: 100 pixels are one unit, the screen centre is the camera position.
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - Width / 2) / 100f, (p.y - Height / 2) / 100f, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * 100f + Width / 2, d.y * 100f + Height / 2, d.z);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// This is stored only: a frame always lasts 1/60 s whatever it holds, while Unity paces
        /// its frames by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// This is stored only: nothing here waits for a vertical blank, unlike Unity.
        /// </summary>
        public static int vSyncCount { get; set; }
    }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
                Console.WriteLine(message);
        }
    }

    // Kept in a file (PLAYERPREFS_FILE, or one under the user's local data folder) and written on
    // Save and when the application quits.
    public static class PlayerPrefs
    {
        public static string filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hopping-ball", "playerprefs.json");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(filePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))
            : new Dictionary<string, string>();

        static string Get(string key, char type) => Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

        public static void SetInt(string key, int value) => Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = "s:" + value;

        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllText(filePath, JsonSerializer.Serialize(Values));
        }

        internal static void Reload() => values = null;
    }

    // Holds what the host registered under each path.
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => assets[path] = asset;

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object asset) ? asset as T : null;

        internal static void Clear() => assets.Clear();
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Play records and prints the clip; nothing is heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public List<AudioClip> played = new List<AudioClip>();

        /// <summary>
        /// The clip is recorded whether or not the source is enabled or its object active. Unity
        /// does not play a disabled audio source.
        /// </summary>
        public void Play()
        {
            played.Add(clip);
            Console.WriteLine("Sound: " + clip?.name);
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Evaluated by straight lines between the keys.
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>
    /// The host side of the engine: it owns the scene, sends the script messages and runs the
    /// frames. Each frame lasts 1/60 s: Start, FixedUpdate, Update, LateUpdate, due invokes,
    /// tweens, then the destroys of that frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static double now;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour target, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<GameObject> pendingDestroys = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static GameObject pointed;

        /// <summary>Exceptions thrown by scripts: printed, counted, and the frame goes on.</summary>
        public static int errors;

        internal static void Report(Exception e)
        {
            errors++;
            Console.Error.WriteLine(e is TargetInvocationException t ? t.InnerException : e);
        }

        static MethodInfo Lookup(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(type, name)] = method;
            }
            return method;
        }

        internal static void Send(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = Lookup(behaviour.GetType(), name);
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == args.Length ? args : null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        /// <summary>Brings a script's state in line with its object: Awake once, then OnEnable, or OnDisable.</summary>
        internal static void Sync(MonoBehaviour behaviour)
        {
            bool on = !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
            if (on && !behaviour.isOn)
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                    if (behaviour.destroyed || !behaviour.gameObject.activeInHierarchy)
                        return;
                }
                behaviour.isOn = true;
                Send(behaviour, "OnEnable");
            }
            else if (!on && behaviour.isOn)
            {
                behaviour.isOn = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Subtree(child.gameObject))
                    yield return go;
        }

        /// <summary>After an activation or a move, sends OnEnable / OnDisable to each changed script, parents first.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (MonoBehaviour behaviour in Subtree(root).SelectMany(go => go.GetComponents<MonoBehaviour>()).ToArray())
                Sync(behaviour);
        }

        internal static GameObject FindActive(Func<GameObject, bool> match)
        {
            foreach (Transform root in roots.ToArray())
                if (root.gameObject.activeSelf)
                    foreach (GameObject go in Subtree(root.gameObject))
                        if (go.activeInHierarchy && match(go))
                            return go;
            return null;
        }

        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(original.transform, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component component)
                    CopyFields(component, pair.Value, component.GetType(), typeof(Component), map);
            clone.name = original.name + "(Clone)";
            roots.Add(clone.transform);
            if (position.HasValue)
                clone.transform.position = position.Value;
            if (rotation.HasValue)
                clone.transform.rotation = rotation.Value;
            foreach (GameObject go in Subtree(clone))
                behaviours.AddRange(go.GetComponents<MonoBehaviour>());
            Refresh(clone);
            return clone;
        }

        static GameObject CloneTree(Transform original, Dictionary<object, object> map)
        {
            var go = new GameObject(original.gameObject, (Transform)Activator.CreateInstance(original.GetType(), true));
            map[original.gameObject] = go;
            map[original] = go.transform;
            foreach (Component component in original.gameObject.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                go.Attach(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.children)
            {
                Transform childCopy = CloneTree(child, map).transform;
                childCopy.parentTransform = go.transform;
                go.transform.children.Add(childCopy);
            }
            return go;
        }

        /// <summary>
        /// Every instance field not marked NonSerialized is copied, including private and delegate
        /// fields. Unity's Instantiate carries over only serialized fields (public or marked
        /// SerializeField, of serializable types), so in Unity the other fields of a clone start
        /// from their initializers.
        /// </summary>
        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<object, object> map)
        {
            for (Type t = type; t != stop && t != null; t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsNotSerialized)
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
        }

        // Objects inside the cloned hierarchy map to their clones; lists, arrays and serializable
        // classes are copied; runtime listeners of events are not.
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
                return value;
            if (value is Object obj)
                return map.TryGetValue(obj, out object clone) ? clone : obj;
            if (value is Events.UnityEvent)
                return Activator.CreateInstance(value.GetType());
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsSerializable)
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, value.GetType(), typeof(object), map);
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go && !go.destroyed && !pendingDestroys.Contains(go))
                pendingDestroys.Add(go);
        }

        static void DestroyNow(GameObject go)
        {
            GameObject[] objects = Subtree(go).ToArray();
            MonoBehaviour[] scripts = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in scripts)
                if (behaviour.isOn)
                {
                    behaviour.isOn = false;
                    Send(behaviour, "OnDisable");
                }
            foreach (MonoBehaviour behaviour in scripts)
                if (behaviour.awoken)
                    Send(behaviour, "OnDestroy");
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                foreach (Component c in o.components)
                    c.destroyed = true;
            }
            foreach (MonoBehaviour behaviour in scripts)
                behaviours.Remove(behaviour);
            Transform parent = go.self.parentTransform;
            (parent == null ? roots : parent.children).Remove(go.self);
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.isOn)
                    Send(behaviour, message, args);
        }

        /// <summary>Activates the scene root, runs the first frame, then gives the game the focus, as Unity does when it opens.</summary>
        public static void Run(GameObject root)
        {
            root.SetActive(true);
            Frame();
            Broadcast("OnApplicationFocus", true);
        }

        public static void Frame()
        {
            now += FrameTime;
            MonoBehaviour[] scripts = behaviours.ToArray();
            foreach (MonoBehaviour behaviour in scripts)
                if (behaviour.isOn && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
                foreach (MonoBehaviour behaviour in scripts)
                    if (behaviour.isOn && behaviour.started)
                        Send(behaviour, message);
            foreach (var due in invokes.Where(i => i.time <= now + 1e-6).OrderBy(i => i.time).ToArray())
            {
                invokes.Remove(due);
                if (!due.target.destroyed)
                    Send(due.target, due.method);
            }
            DG.Tweening.DOTween.Step(FrameTime);
            while (pendingDestroys.Count > 0)
            {
                GameObject[] doomed = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (GameObject go in doomed)
                    if (!go.destroyed)
                        DestroyNow(go);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                Frame();
        }

        static void Pointer<T>(GameObject go, Action<T> handler)
        {
            foreach (T target in go.GetComponents<T>())
                Guard(() => handler(target));
        }

        /// <summary>Pointer enter, down, up and click on the first active object of that name that takes pointer events (no CanvasGroup above it stops them); the object pointed before gets pointer exit.</summary>
        public static bool Click(string name)
        {
            GameObject go = FindActive(g => g.name == name && Hit(g.transform));
            if (go == null)
            {
                Console.Error.WriteLine("no active object named " + name + " takes the click");
                return false;
            }
            var data = new PointerEventData();
            if (pointed != go)
            {
                if (pointed)
                    Pointer<IPointerExitHandler>(pointed, h => h.OnPointerExit(data));
                pointed = go;
                Pointer<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            }
            Pointer<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Pointer<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Pointer<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            return true;
        }

        static bool Hit(Transform t) => t == null || (t.GetComponent<CanvasGroup>()?.blocksRaycasts ?? true) && Hit(t.parent);

        /// <summary>Holds the mouse button (or one finger), moves it dx pixels across five frames and lets go.</summary>
        public static void Drag(float dx, bool touch = false)
        {
            const int steps = 5;
            Vector3 start = Input.mousePosition;
            for (int i = 0; i <= steps + 1; i++)
            {
                Vector3 p = start + new Vector3(dx * Math.Min(i, steps) / steps, 0, 0);
                Input.mousePosition = p;
                Input.mouseHeld = !touch && i <= steps;
                Input.touches.Clear();
                if (touch)
                    Input.touches.Add(new Touch { position = p, phase = i == 0 ? TouchPhase.Began : i <= steps ? TouchPhase.Moved : TouchPhase.Ended });
                Frame();
            }
            Input.touches.Clear();
        }

        /// <summary>The active subtree of the first active object of that name: name, position, text and sprite.</summary>
        public static string Look(string name)
        {
            GameObject go = GameObject.Find(name);
            var text = new StringBuilder();
            if (go != null)
                Describe(go, 0, text);
            else
                Console.Error.WriteLine("no active object named " + name);
            return text.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder text)
        {
            text.Append(' ', depth * 2).Append(go.name).Append(' ').Append(go.transform.position);
            if (go.GetComponent<TMPro.TMP_Text>() is TMPro.TMP_Text label && label.enabled)
                text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            if (go.GetComponent<UI.Image>() is UI.Image image && image.enabled && image.sprite != null)
                text.Append(" [").Append(image.sprite.name).Append(']');
            text.AppendLine();
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf)
                    Describe(child.gameObject, depth + 1, text);
        }

        /// <summary>Sends OnApplicationQuit to every script, then writes PlayerPrefs.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Drops the whole scene and its timers, so that another can be built; PlayerPrefs are read again from their file.</summary>
        public static void Reset()
        {
            DG.Tweening.DOTween.KillAll(false);
            roots.Clear();
            behaviours.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            pointed = null;
            Input.touches.Clear();
            Input.mouseHeld = false;
            Input.mousePosition = new Vector3(Camera.Width / 2, Camera.Height / 2, 0);
            Resources.Clear();
            PlayerPrefs.Reload();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            errors = 0;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace but load no scene: the host builds the one scene.
    public static class SceneManager { }
}
