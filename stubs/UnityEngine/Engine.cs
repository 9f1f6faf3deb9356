// The stand-in's engine: the one player loop of Unity on simulated time. It keeps the live objects,
// sends the messages by name as Unity does (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnDisable, OnDestroy, OnApplicationPause/Focus/Quit), runs coroutines, destroys objects at the end
// of the frame and loads scenes. The host paces it in real time; tests step it directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of simulated time in one frame.</summary>
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int suspended;

        /// <summary>Exceptions thrown by the game's messages, logged and kept as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Loads the first scene, as a player starts the game.</summary>
        public static void Start(string firstScene)
        {
            SceneRegistry.Load(firstScene);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // Each frame runs exactly one FixedUpdate pass, with fixedDeltaTime equal to the frame
            // time. Unity runs as many fixed steps as the elapsed time calls for, which can be
            // none or several in one frame.
            Time.Advance(FrameTime);
            SceneRegistry.Progress();
            ForEachLive(c => c is Behaviour b && b.enabled && !c.started && c.awoken, c => { c.started = true; Send(c, "Start", null, true); });
            ForEachLive(Updatable, c => Send(c, "FixedUpdate", null));
            Resume(r => r.wait is WaitForFixedUpdate);
            ForEachLive(Updatable, c => Send(c, "Update", null));
            Resume(r => r.wait == null || r.wait is WaitForSeconds || r.wait is IEnumerator || r.wait is Coroutine || r.wait is AsyncOperation);
            ForEachLive(Updatable, c => Send(c, "LateUpdate", null));
            // WaitForEndOfFrame coroutines resume here, before the deferred destroys below and
            // with no rendering in between. In Unity, deferred destroys take effect before
            // rendering and these coroutines resume after it, so objects destroyed this frame are
            // already gone there, while here they still exist.
            Resume(r => r.wait is WaitForEndOfFrame);
            foreach (Object o in toDestroy.ToList()) if (o) DestroyNow(o);
            toDestroy.Clear();
        }

        /// <summary>Runs frames for the given seconds of simulated time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs frames until the condition holds or the seconds pass; answers whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        /// <summary>Sends OnApplicationPause to every live script, as the device does when the app leaves.</summary>
        public static void Pause(bool paused)
        {
            ForEachLive(c => c is MonoBehaviour, c => Send(c, "OnApplicationPause", paused));
            ForEachLive(c => c is MonoBehaviour, c => Send(c, "OnApplicationFocus", !paused));
        }

        /// <summary>Quits: OnApplicationQuit, then every object is destroyed.</summary>
        public static void Quit()
        {
            ForEachLive(c => c is MonoBehaviour, c => Send(c, "OnApplicationQuit", null));
            foreach (GameObject go in objects.ToList()) if (go && go.transform.parent == null) DestroyNow(go);
            PlayerPrefs.Save();
        }

        static bool Updatable(Component c) => c.started && c is Behaviour b && b.enabled;

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(go => !go.destroyed && !go.IsAsset).ToList();

        internal static IEnumerable<GameObject> SceneRoots(Scene scene) =>
            objects.Where(go => !go.destroyed && go.transform.parent == null && !go.isAsset && go.sceneField == scene).ToList();

        static void ForEachLive(Func<Component, bool> filter, Action<Component> action)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || go.destroyed || !go.activeInHierarchy) continue;
                    if (filter(c)) action(c);
                }
            }
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static IDisposable Suspend()
        {
            suspended++;
            return new Resumer();
        }

        sealed class Resumer : IDisposable
        {
            bool done;
            public void Dispose()
            {
                if (!done) suspended--;
                done = true;
            }
        }

        internal static void RegisterTree(GameObject go)
        {
            if (!objects.Contains(go)) objects.Add(go);
            foreach (Transform child in go.transform) RegisterTree(child.gameObject);
        }

        /// <summary>Wakes a tree that was built or cloned: Awake and OnEnable for what is active.</summary>
        internal static void Activate(GameObject go)
        {
            RegisterTree(go);
            if (suspended > 0 || go.IsAsset || !go.activeInHierarchy) return;
            Wake(go);
        }

        static void Wake(GameObject go)
        {
            if (!go.activeSelf || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || !go.activeInHierarchy) continue;
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake", null);
                }
                if (c is Behaviour b && b.enabled && !c.onEnableSent && go.activeInHierarchy)
                {
                    c.onEnableSent = true;
                    Send(c, "OnEnable", null);
                }
            }
            foreach (Transform child in go.transform) if (go.activeInHierarchy) Wake(child.gameObject);
        }

        static void Sleep(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c.onEnableSent)
                {
                    c.onEnableSent = false;
                    Send(c, "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform) Sleep(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (suspended > 0 || go.IsAsset || go.destroyed) return;
            if (active) Wake(go);
            else
            {
                bool self = go.activeSelf;
                go.activeSelfField = true;
                Sleep(go);
                go.activeSelfField = self;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (suspended > 0 || go.IsAsset || !go.activeInHierarchy) return;
            c.awoken = true;
            Send(c, "Awake", null);
            if (c is Behaviour b && b.enabled && !c.destroyed && !c.onEnableSent)
            {
                c.onEnableSent = true;
                Send(c, "OnEnable", null);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspended > 0 || b.gameObject == null || b.gameObject.IsAsset || !b.gameObject.activeInHierarchy || !b.awoken) return;
            if (b.enabled && !b.onEnableSent)
            {
                b.onEnableSent = true;
                Send(b, "OnEnable", null);
            }
            else if (!b.enabled && b.onEnableSent)
            {
                b.onEnableSent = false;
                Send(b, "OnDisable", null);
            }
        }

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.IsAsset) ActiveChanged(go, false);
                DestroyTree(go);
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c.onEnableSent)
                {
                    c.onEnableSent = false;
                    Send(c, "OnDisable", null);
                }
                if (c.awoken) Send(c, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c.awoken && !(c is Transform)) Send(c, "OnDestroy", null);
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Sends a message by name to one object, as Unity's SendMessage and its engine messages.</summary>
        internal static void Send(object target, string message, object arg, bool asCoroutine = false)
        {
            MethodInfo m = Find(target.GetType(), message);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb && asCoroutine) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex)
            {
                Report(ex.InnerException);
            }
        }

        internal static void Report(Exception ex)
        {
            Errors.Add(ex);
            Debug.LogException(ex);
        }

        static MethodInfo Find(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out var m)) return m;
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
                    if (m != null) break;
                }
                return methods[(type, name)] = m;
            }
        }

        #region Coroutines

        sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float until;
            public int frame;
            public Coroutine handle;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, handle = new Coroutine() };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null) return;
            foreach (Routine r in routines.Where(r => r.handle == c).ToList()) Finish(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => ReferenceEquals(r.owner, owner)).ToList()) Finish(r);
        }

        static void Finish(Routine r)
        {
            routines.Remove(r);
            r.handle.done = true;
        }

        static void Resume(Func<Routine, bool> kind)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r) || r.frame == Time.frameCount || !kind(r)) continue;
                if (!Ready(r)) continue;
                Advance(r);
            }
        }

        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case WaitForSeconds _: return Time.time >= r.until;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Advance(Routine r)
        {
            r.frame = Time.frameCount;
            while (true)
            {
                if (!routines.Contains(r)) return;
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Report(ex);
                    Finish(r);
                    return;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        Finish(r);
                        return;
                    }
                    continue;
                }
                object current = top is CustomYieldInstruction ? null : top.Current;
                if (current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    if (nested is CustomYieldInstruction)
                    {
                        r.wait = null;
                        return;
                    }
                    continue;
                }
                r.wait = current;
                if (current is WaitForSeconds w) r.until = Time.time + w.seconds;
                return;
            }
        }

        #endregion
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is fixed at 1 and has no setter, so scaled and unscaled time always match; Unity
        /// lets the game set timeScale to slow or pause time.
        /// </summary>
        public static float timeScale { get; } = 1f;
        public static float fixedDeltaTime { get; } = Engine.FrameTime;
        public static int frameCount { get; private set; }

        /// <summary>
        /// Every frame advances by the same FrameTime, so after three Steps frameCount is 3 and
        /// time is 0.1. Unity measures the real length of each frame instead.
        /// </summary>
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }
}
