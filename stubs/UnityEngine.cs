// Stand-in for the Unity engine (UnityEngine): a small engine that runs the game's scripts on Mono.
// Game objects with components and children, the MonoBehaviour lifecycle, frames, Invoke,
// coroutines, time, screen, input, an orthographic camera, Resources and WWW. No renderer: what
// would be drawn is only kept as state. Written from the game's calls, not from Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The clone is rebuilt from the prefab's recipe, so runtime changes to the original are
        /// not copied. A GameObject comes back even when a component is passed. Unity copies the
        /// current state and returns the clone's matching component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone = Engine.Build(prefab.recipe, false);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>The object goes at the end of the frame, like Unity's.</summary>
        public static void Destroy(Object obj)
        {
            if ((object)obj != null) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // The root of the whole hierarchy is kept across scene loads. Unity applies this only
            // to root objects and warns when it is given a child.
            go.transform.root.gameObject.persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        internal bool isAsset;
        internal Func<GameObject> recipe;
        private bool active = true;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.assetDepth > 0;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            if (!isAsset) Engine.objects.Add(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
            }
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Activating only runs any pending Awake. OnEnable and OnDisable are never called
            // here, whereas Unity calls them when an object is activated or deactivated.
            if (value && !isAsset && Engine.buildDepth == 0) Engine.AwakeAll(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)FormatterServices.GetUninitializedObject(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(component, null);
            // Only Awake runs at once for a new script. Unity also calls OnEnable right after it.
            if (component is MonoBehaviour behaviour && !isAsset && Engine.buildDepth == 0) Engine.Awake(behaviour);
            return component;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);

        /// <summary>Searches this object and, depth first, its children whose own flag is active.</summary>
        public T GetComponentInChildren<T>()
        {
            // The object's own component is returned even when the object itself is inactive.
            // Unity returns only components found on active objects.
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.activeSelf) continue;
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        /// <summary>Calls the named method on every MonoBehaviour of this object, as Unity's messages do.</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                // A method that no script has is skipped silently. Unity's SendMessage requires a
                // receiver by default and logs an error when none is found.
                Engine.FindMethod(behaviour.GetType(), methodName)?.Invoke(behaviour, null);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            Engine.timers.Add(new Engine.Timer { owner = this, due = Time.time + time, action = () => method.Invoke(this, null) });
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Step(coroutine);
            return coroutine;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                // Only position and rotation are restored, and localScale keeps its old value.
                // Unity also adjusts localScale so the world scale stays the same.
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 local = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Divide(local.x, localScale.x), Divide(local.y, localScale.y), Divide(local.z, localScale.z));
        }

        private static float Divide(float value, float by) => by == 0 ? 0 : value / by;

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    /// <summary>
    /// Size follows Unity's rule: the parent's size between the anchors plus sizeDelta; a root that
    /// holds a Canvas is the screen divided by the canvas scale factor.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;

        public Rect rect
        {
            get
            {
                Vector2 size;
                Canvas canvas = gameObject.GetComponent<Canvas>();
                RectTransform parentRect = parent as RectTransform;
                if (canvas != null && parentRect == null)
                {
                    size = new Vector2(Screen.width / canvas.scaleFactor, Screen.height / canvas.scaleFactor);
                }
                else
                {
                    Vector2 parentSize = parentRect == null ? Vector2.zero : parentRect.rect.size;
                    size = new Vector2(parentSize.x * (anchorMax.x - anchorMin.x), parentSize.y * (anchorMax.y - anchorMin.y)) + sizeDelta;
                }
                // There is no pivot: the rect is always centred, as with Unity's default pivot of
                // 0.5, 0.5. Unity offsets the rect by any other pivot.
                return new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
            }
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal float resumeAt;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// The engine's loop and state, all static so a start or a test can begin it afresh with Reset.
    /// This part is the host's: Unity itself has no such class.
    /// </summary>
    public static class Engine
    {
        internal class Timer
        {
            public Object owner;
            public float due;
            public Action action;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Action> beforeUpdate = new List<Action>();
        internal static int buildDepth;
        internal static int assetDepth;
        internal static System.Random random = new System.Random();
        public static float frameSeconds = 1f / 30f;

        public static void Reset(int seed)
        {
            objects.Clear();
            timers.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            beforeUpdate.Clear();
            buildDepth = 0;
            assetDepth = 0;
            random = new System.Random(seed);
            Time.Reset();
            Input.EndFrame();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            Debug.messages.Clear();
            AudioSource.played.Clear();
            Application.Reset();
            Screen.Reset();
            Android.Reset();
            Analytics.Analytics.events.Clear();
            Firebase.Analytics.FirebaseAnalytics.events.Clear();
            Purchasing.TestStore.Reset();
            GoogleMobileAds.Api.MobileAds.Reset();
        }

        /// <summary>Builds the objects of a recipe; their Awake runs once all of them are built.</summary>
        internal static GameObject Build(Func<GameObject> recipe, bool asAsset)
        {
            GameObject built = null;
            BuildAll(() => built = recipe(), asAsset);
            built.recipe = recipe;
            return built;
        }

        internal static void BuildAll(Action build, bool asAsset)
        {
            int firstNew = objects.Count;
            if (asAsset) assetDepth++;
            buildDepth++;
            try
            {
                build();
            }
            finally
            {
                buildDepth--;
                if (asAsset) assetDepth--;
            }
            if (!asAsset && buildDepth == 0) AwakeNew(firstNew);
        }

        /// <summary>A prefab: built once as an asset and kept with its recipe for Instantiate.</summary>
        public static GameObject Prefab(Func<GameObject> recipe) => Build(recipe, true);

        internal static void AwakeNew(int firstNew)
        {
            foreach (GameObject go in objects.Skip(firstNew).ToList()) AwakeAll(go);
        }

        internal static void AwakeAll(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList()) Awake(behaviour);
            foreach (Transform child in go.transform) AwakeAll(child.gameObject);
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || !behaviour.gameObject.activeInHierarchy) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        /// <summary>The named method with that many parameters, private or inherited, as Unity's messages find it.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount = 0)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                if (method != null) return method;
            }
            return null;
        }

        private static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name, args.Length);
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, an exception in one script is logged and the frame goes on.
                Debug.LogError(behaviour.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        /// <summary>Runs before the next frame's Start and Update calls, where Unity's event system acts.</summary>
        public static void BeforeNextUpdate(Action action) => beforeUpdate.Add(action);

        /// <summary>One frame: scene load, UI events, Start, Update, timers, coroutines, end of frame.</summary>
        public static void Frame()
        {
            SceneManagement.SceneManager.LoadPending();
            Time.Advance(frameSeconds);
            foreach (Action action in beforeUpdate.ToList()) action();
            beforeUpdate.Clear();
            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.destroyed || !behaviour.isActiveAndEnabled || behaviour.started) continue;
                Awake(behaviour);
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                // Only Start and Update are called. Unity also calls FixedUpdate and LateUpdate
                // each frame, and neither runs here.
                if (!behaviour.destroyed && behaviour.started && behaviour.isActiveAndEnabled) Call(behaviour, "Update");
            }
            foreach (Timer timer in timers.Where(t => t.due <= Time.time).ToList())
            {
                timers.Remove(timer);
                if (timer.owner == null) continue;
                try
                {
                    timer.action();
                }
                catch (Exception e)
                {
                    Debug.LogError("Invoke: " + (e.InnerException ?? e));
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                // A coroutine whose script is disabled or inactive is paused and resumes later. In
                // Unity, disabling the script leaves its coroutines running, and deactivating the
                // object stops them for good.
                if (coroutine.waiting is WaitForEndOfFrame || !coroutine.owner.isActiveAndEnabled) continue;
                if (coroutine.resumeAt <= Time.time) Step(coroutine);
            }
            foreach (Coroutine coroutine in coroutines.Where(c => c.waiting is WaitForEndOfFrame).ToList()) Step(coroutine);
            EndFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += frameSeconds) Frame();
        }

        private static void EndFrame()
        {
            foreach (Object obj in destroyQueue.ToList()) DestroyNow(obj);
            destroyQueue.Clear();
            coroutines.RemoveAll(c => c.owner.destroyed);
            Input.EndFrame();
        }

        /// <summary>
        /// No OnDestroy message is sent. Unity calls OnDestroy on each script of a destroyed
        /// object.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                foreach (Component component in go.components) component.destroyed = true;
            }
            obj.destroyed = true;
        }

        internal static void Step(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
            if (!coroutine.routine.MoveNext()) return;
            coroutine.waiting = coroutine.routine.Current;
            coroutine.resumeAt = coroutine.waiting is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
            coroutines.Add(coroutine);
        }

        private static List<MonoBehaviour> LiveBehaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        /// <summary>Sends OnApplicationFocus to every live script, as the device does when the app gains or loses focus.</summary>
        public static void Focus(bool hasFocus)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours()) Call(behaviour, "OnApplicationFocus", hasFocus);
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours()) Call(behaviour, "OnApplicationPause", paused);
        }

        /// <summary>Every live game object, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// This is the frame-stepped game time. Unity's value is the real time elapsed since
        /// startup.
        /// </summary>
        public static float realtimeSinceStartup => time;

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            frameCount = 0;
        }

        internal static void Advance(float seconds)
        {
            deltaTime = seconds;
            time += seconds;
            frameCount++;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static float dpi { get; set; }
        public static int sleepTimeout;
        public static ScreenOrientation orientation;
        public static bool autorotateToPortrait;
        public static bool autorotateToPortraitUpsideDown;
        public static bool autorotateToLandscapeLeft;
        public static bool autorotateToLandscapeRight;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset()
        {
            SetResolution(1080, 1920, true);
            dpi = 420;
            sleepTimeout = SleepTimeout.SystemSetting;
            orientation = ScreenOrientation.Portrait;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Portuguese = 28,
        Spanish = 34
    }

    public static class Application
    {
        public static string dataPath { get; set; } = ".";
        public static string persistentDataPath { get; set; } = ".";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>
        /// Always Android, whatever the machine. Unity reports the platform the app actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string identifier { get; set; } = "com.example.findobjects";
        public static int targetFrameRate = -1;
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quitRequested { get; private set; }

        public static void OpenURL(string url) => openedUrls.Add(url);
        /// <summary>
        /// Only a flag is set and the app keeps running. Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => quitRequested = true;

        internal static void Reset()
        {
            openedUrls.Clear();
            quitRequested = false;
            targetFrameRate = -1;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }
        public static readonly List<string> messages = new List<string>();
        public static TextWriter logWriter;

        public static void Log(object message)
        {
            messages.Add(message?.ToString());
            logWriter?.WriteLine(message);
        }

        public static void LogError(object message) => Log("ERROR: " + message);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta) return target;
            return current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class Random
    {
        public static int Range(int min, int max) => max <= min ? min : Engine.random.Next(min, max);
        public static float Range(float min, float max) => min + (float)Engine.random.NextDouble() * (max - min);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => "(" + x + ", " + y + ")";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return a + (b - a) * t;
        }

        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Rotates about z, then x, then y, in degrees, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        private static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        /// <summary>
        /// Red and white print by name, and other colours print as four bare numbers. Unity prints
        /// every colour as RGBA with three decimals.
        /// </summary>
        public override string ToString() => r == 1 && g == 0 && b == 0 ? "red" : r == 1 && g == 1 && b == 1 ? "white" : "(" + r + ", " + g + ", " + b + ", " + a + ")";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 size => new Vector2(width, height);
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public bool Contains(Vector3 point) =>
            Math.Abs(point.x - center.x) <= size.x / 2 && Math.Abs(point.y - center.y) <= size.y / 2 && Math.Abs(point.z - center.z) <= size.z / 2;
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>A blank sprite of the given pixel size, pivot in the centre.</summary>
        public Sprite(string name, float width, float height, float pixelsPerUnit)
        {
            this.name = name;
            rect = new Rect(0, 0, width, height);
            this.pixelsPerUnit = pixelsPerUnit;
        }

        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        internal virtual Vector3 LocalSize => Vector3.zero;

        /// <summary>The world box around the renderer's local box, through its transform.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 half = LocalSize * 0.5f;
                var corners = new[]
                {
                    transform.TransformPoint(new Vector3(-half.x, -half.y)), transform.TransformPoint(new Vector3(half.x, -half.y)),
                    transform.TransformPoint(new Vector3(-half.x, half.y)), transform.TransformPoint(new Vector3(half.x, half.y))
                };
                Vector3 min = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z));
                Vector3 max = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z));
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        internal override Vector3 LocalSize => sprite == null ? Vector3.zero : sprite.bounds.size;
    }

    /// <summary>An orthographic camera looking down +z; screen pixels start at the bottom left.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public static Camera main =>
            Engine.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public float aspect => (float)Screen.width / Screen.height;
        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// The camera's rotation, the orthographic flag and fieldOfView are ignored, so the mapping
        /// is always an unrotated orthographic one. Unity's mapping uses the camera's actual
        /// projection and rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel, cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width / 2f, (position.y - cam.y) / UnitsPerPixel + Screen.height / 2f, position.z - cam.z);
        }
    }

    /// <summary>Records its triggers; a clip's events, given by the host, call the object's methods after the clip's time.</summary>
    public class Animator : Behaviour
    {
        public readonly List<KeyValuePair<string, float>> triggers = new List<KeyValuePair<string, float>>();
        private readonly Dictionary<string, KeyValuePair<float, string>> clipEvents = new Dictionary<string, KeyValuePair<float, string>>();

        public void AddClipEvent(string trigger, float seconds, string methodName) => clipEvents[trigger] = new KeyValuePair<float, string>(seconds, methodName);

        public void SetTrigger(string name)
        {
            triggers.Add(new KeyValuePair<string, float>(name, Time.time));
            if (clipEvents.TryGetValue(name, out var clipEvent))
            {
                Engine.timers.Add(new Engine.Timer { owner = this, due = Time.time + clipEvent.Key, action = () => SendMessage(clipEvent.Value) });
            }
        }
    }

    public class AnimationClip : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Length, channels, frequency and stream are ignored, so the clip holds no samples.
        /// Unity's clip has the requested number of samples.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    /// <summary>Plays nothing; keeps the names of the clips it was asked to play, in order.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;

        public void Play() => played.Add(clip == null ? "(no clip)" : clip.name);

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            played.Add(oneShot.name);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Loads from the folder Resources under Application.dataPath: text files as TextAsset, sound files as AudioClip.</summary>
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".csv", ".bytes", ".json" };
        private static readonly string[] SoundExtensions = { ".wav", ".ogg", ".mp3" };

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string basePath = Path.Combine(Application.dataPath, "Resources", path);
            string name = Path.GetFileName(path);
            if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip)))
            {
                if (SoundExtensions.Any(e => File.Exists(basePath + e))) return AudioClip.Create(name, 0, 1, 44100, false);
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = TextExtensions.Select(e => basePath + e).FirstOrDefault(File.Exists);
                if (file != null) return new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            // Any other asset type, such as a sprite or a prefab, gives null here. Unity's
            // Resources can load every asset type.
            return null;
        }
    }

    /// <summary>Reads file: URLs at once; any other URL fails with an error and no bytes.</summary>
    public class WWW
    {
        /// <summary>
        /// The request is already complete when it is constructed. Unity's WWW downloads in the
        /// background, and isDone turns true later.
        /// </summary>
        public bool isDone => true;
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];

        public WWW(string url)
        {
            if (url.StartsWith("file://") && File.Exists(url.Substring(7)))
            {
                bytes = File.ReadAllBytes(url.Substring(7));
            }
            else
            {
                error = "Cannot reach " + url;
            }
        }

    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input as the host feeds it; the per-frame flags clear at the end of each frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; private set; }
        private static bool buttonHeld, buttonDown, buttonUp;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<Touch> touches = new List<Touch>();
        private static float scroll;

        /// <summary>
        /// Only button 0 is tracked, so other buttons always read false. Unity also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && buttonHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static int touchCount => touches.Count;
        /// <summary>
        /// Nothing here ever adds a touch, so touchCount stays 0 and GetTouch throws for any index.
        /// Unity reports the device's touches.
        /// </summary>
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Every axis except the scroll wheel reads 0. Unity returns live values for defined axes
        /// and throws for names that are not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0f;

        public static void PressMouse(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            buttonHeld = buttonDown = true;
        }

        public static void MoveMouse(float x, float y) => mousePosition = new Vector3(x, y, 0);

        public static void ReleaseMouse()
        {
            buttonHeld = false;
            buttonUp = true;
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void Scroll(float delta) => scroll = delta;
        internal static void Reset()
        {
            buttonHeld = false;
            mousePosition = Vector3.zero;
            touches.Clear();
        }

        internal static void EndFrame()
        {
            buttonDown = buttonUp = false;
            keysDown.Clear();
            scroll = 0;
        }
    }
}
