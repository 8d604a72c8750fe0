// Stand-in for the engine's player loop, time, application and scene loading (UnityEngine, UnityEngine.SceneManagement); EngineLoop is the stand-in's own entry for the start program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs the program's objects frame by frame without the engine: Step finds the behaviours
    /// under the root objects, sends Awake, Start, Update and LateUpdate by reflection, and
    /// advances invokes and coroutines. It then carries out queued destruction and scene loads.
    /// BuildScene and SceneManager.LoadNow build registered scenes. Time, Application and scene
    /// state are static and shared by everything in the process until Reset.
    /// </summary>
    public static class EngineLoop
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        public static bool quitRequested;
        public static int frameCount { get; private set; }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        public static IEnumerable<GameObject> AllGameObjects()
        {
            var stack = new Stack<Transform>();
            foreach (var r in roots.ToArray())
            {
                stack.Push(r.transform);
                while (stack.Count > 0)
                {
                    var t = stack.Pop();
                    if (t.gameObject.destroyed) continue;
                    yield return t.gameObject;
                    for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        internal static void Send(Object target, string message)
        {
            var m = FindMethod(target.GetType(), message);
            if (m == null || m.GetParameters().Length != 0) return;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        public static Action<Exception> onException;
        static void Report(Exception e)
        {
            Debug.LogError(e);
            onException?.Invoke(e);
        }

        internal static void Awaken(Component c)
        {
            if (building || !(c is MonoBehaviour mb) || mb.awoken || c.destroyed) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void AwakenTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Awaken(c);
            foreach (var child in go.transform.children.ToArray()) AwakenTree(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (active && !go.activeSelf) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (active)
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) Send(mb, "OnEnable");
                }
                else
                {
                    if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                    mb.coroutines.Clear();
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) DestroyComponent(c, active);
                go.destroyed = true;
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
                mb.coroutines.Clear();
                mb.invokes.Clear();
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, methodName = name };
            if (routine == null) return c;
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.waitingFor = null;
            c.resumeAt = 0f;
            c.lastFrame = frameCount;
            while (!c.finished)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.finished = true; break; }
                if (c.finished) break;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.finished = true;
                    continue;
                }
                var y = top.Current;
                if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
                else if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                else if (y is Coroutine || y is AsyncOperation) c.waitingFor = y;
                return;
            }
            c.owner.coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            if (c.finished || c.lastFrame == frameCount) return false;
            if (c.resumeAt > 0f && Time.time < c.resumeAt) return false;
            if (c.waitingFor is Coroutine other && !other.finished) return false;
            if (c.waitingFor is AsyncOperation op && !op.isDone) return false;
            return true;
        }

        // One frame: Start, Update, invokes, coroutines, LateUpdate, then destruction and scene loads.
        public static void Step(float deltaTime)
        {
            frameCount++;
            Time.Advance(deltaTime);
            foreach (var d in delayedDestroys.Where(d => d.at <= Time.time).ToList())
            {
                delayedDestroys.Remove(d);
                Object.Destroy(d.obj);
            }
            var behaviours = AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (Live(b) && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (var b in behaviours)
                if (Live(b) && b.started) Send(b, "Update");
            foreach (var b in behaviours)
            {
                if (b.destroyed) continue;
                foreach (var inv in b.invokes.Where(i => i.at <= Time.time).ToList())
                {
                    b.invokes.Remove(inv);
                    var m = FindMethod(b.GetType(), inv.method);
                    if (m != null) Send(b, inv.method);
                }
                if (!b.gameObject.activeInHierarchy) continue;
                foreach (var c in b.coroutines.ToList()) if (Ready(c)) Advance(c);
                b.coroutines.RemoveAll(c => c.finished);
            }
            foreach (var b in behaviours)
                if (Live(b) && b.started) Send(b, "LateUpdate");
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            SceneManager.ProcessLoads();
            InputSystem.InputState.EndFrame();
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 1e-5f && !quitRequested; t += step) Step(step);
        }

        // Destroys every object, persistent ones too, and resets time: a fresh start of the program.
        public static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            quitRequested = false;
            SceneManager.Reset();
            Time.Reset();
        }

        internal static void BuildScene(Action builder)
        {
            building = true;
            try { builder(); }
            finally { building = false; }
            // As the loader deserializes the scene: what the builder left null is made empty too.
            foreach (var r in roots.ToArray())
                foreach (var c in r.GetComponentsInChildren<MonoBehaviour>(true)) Serialization.FillEmpty(c);
            foreach (var r in roots.ToArray()) AwakenTree(r);
        }

        internal static void UnloadScene()
        {
            foreach (var r in roots.Where(r => r.sceneHandle != Scene.DontDestroyHandle).ToArray()) DestroyNow(r);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Counts only the time passed to Step, not the wall clock, so it stands still between
        /// frames, unlike the engine's, which measures real time since startup.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => EngineLoop.frameCount;
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }
        // The unscaled clock runs on, as the process's does: the assets made once keep the times they were last played at.
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = 0f; timeScale = 1f; }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android, Switch }
    public enum SystemLanguage { English, ChineseSimplified, ChineseTraditional, French, German, Japanese, Korean, Polish, Portuguese, Russian, Spanish, Turkish }

    public static class Application
    {
        // PERSISTENT_DATA_PATH names the folder; by default a folder under the user's data folder.
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CaveGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Settable here, where the engine's version and systemLanguage are read-only.
        /// </summary>
        public static string version { get; set; } = "1.0";
        public static bool isEditor => false;
        public static bool isConsolePlatform => false;
        /// <summary>
        /// Always LinuxPlayer, and isEditor always false, whatever system runs the program, where
        /// the engine reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static string lastOpenedURL { get; private set; }
        /// <summary>
        /// Only records the address, where the engine opens it; a test can read lastOpenedURL.
        /// </summary>
        public static void OpenURL(string url) => lastOpenedURL = url;
        /// <summary>
        /// Only sets a flag that Run checks before each step, and no behaviour is told of it, where
        /// the engine closes the player.
        /// </summary>
        public static void Quit() => EngineLoop.quitRequested = true;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal LoadSceneMode mode;
        internal int createdFrame;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName; public string menuName; public int order; }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    /// <summary>
    /// The required type is dropped, so nothing can read it or add that component, unlike the
    /// engine, whose AddComponent adds required components.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal const int DontDestroyHandle = -1;
        internal readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        /// <summary>
        /// A scene that is neither the active one nor the DontDestroyOnLoad one gives a null name
        /// here, so after an additive load the earlier scenes lose theirs, where the engine names
        /// every loaded scene.
        /// </summary>
        public string name => handle == DontDestroyHandle ? "DontDestroyOnLoad" : handle == SceneManager.activeHandle ? SceneManager.activeName : null;
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action builder)> registered = new List<(string, Action)>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static int activeHandle;
        internal static string activeName = "";
        static int nextHandle = 1;

        // The stand-in's own: the start program registers a builder per scene name, in build order.
        public static void RegisterScene(string name, Action builder)
        {
            registered.RemoveAll(r => r.name == name);
            registered.Add((name, builder));
        }
        internal static int IndexOf(string name) => registered.FindIndex(r => r.name == name);

        public static Scene GetActiveScene() => new Scene(activeHandle);
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { sceneName = sceneName, mode = mode, createdFrame = EngineLoop.frameCount };
            pending.Add(op);
            return op;
        }

        // Loads at the end of a frame: an asynchronous load reaches 0.9 and waits for allowSceneActivation.
        internal static void ProcessLoads()
        {
            foreach (var op in pending.ToList())
            {
                if (op.progress < 0.9f) op.progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                pending.Remove(op);
                LoadNow(op.sceneName, op.mode);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        // Loads a scene at once, as the engine loads the first scene of a build.
        public static void LoadNow(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            int index = IndexOf(sceneName);
            if (index < 0) { Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings"); return; }
            if (mode == LoadSceneMode.Single) EngineLoop.UnloadScene();
            activeHandle = nextHandle++;
            activeName = sceneName;
            EngineLoop.BuildScene(registered[index].builder);
        }

        internal static void Reset()
        {
            pending.Clear();
            activeHandle = 0;
            activeName = "";
        }
    }

    public static class SceneUtility
    {
        public static int GetBuildIndexByScenePath(string scenePath) => SceneManager.IndexOf(scenePath);
    }
}
