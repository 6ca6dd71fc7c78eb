// The engine stand-in's host: what Unity's player does around the scripts. It keeps the live objects, builds
// scenes and prefabs from the start's scene list, and runs frames on a virtual clock (Start, Update, the
// plug-ins' updates, Invoke, coroutines, LateUpdate, end of frame, then the objects destroyed in the frame).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EngineStandIn
{
    // One object of a scene or a prefab: its name, the classes of its components (full names), its children.
    public sealed class ObjectSpec
    {
        public string Name;
        public string[] Components;
        public ObjectSpec[] Children = new ObjectSpec[0];
        public bool Active = true;
        // What the scene's inspector set on this object's components: field -> a value, a scene object
        // (At("Root/Child"): the GameObject, or its component of the field's type) or an array of them (for an array or a list field); the first
        // component that has the field takes it (Placeholders.SetFields). Placeholders fill only what stays empty;
        // the calls that the inspector wired are the start's Wiring table (Placeholders.JoinWiring).
        public Dictionary<string, object> Fields = new Dictionary<string, object>();

        public ObjectSpec(string name, params string[] components)
        {
            Name = name;
            Components = components;
        }

        // A root object named after its one class, as a scene holds its manager.
        public static ObjectSpec Of(string className)
        {
            return new ObjectSpec(className.Substring(className.LastIndexOf('.') + 1), className);
        }

        public static ScenePath At(string path) { return new ScenePath { Path = path }; }
    }

    // An object of the scene being built, by its path from a root object.
    public sealed class ScenePath
    {
        public string Path;
    }

    public static class Host
    {
        public const float FrameStep = 1f / 30f;

        static readonly List<UnityEngine.Object> live = new List<UnityEngine.Object>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Behaviour> toStart = new List<Behaviour>();
        static readonly List<KeyValuePair<UnityEngine.Object, float>> toDestroy = new List<KeyValuePair<UnityEngine.Object, float>>();
        static readonly List<Task> pending = new List<Task>();
        static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static int batchDepth;
        static int nextSceneHandle = 1;
        static string requestedScene;
        static AsyncOperation requestedOperation;

        public static Assembly GameAssembly { get; private set; }
        public static IDictionary<string, ObjectSpec[]> Scenes { get; private set; } = new Dictionary<string, ObjectSpec[]>();
        public static IDictionary<string, ObjectSpec> Prefabs { get; private set; } = new Dictionary<string, ObjectSpec>();
        public static string[] SceneOrder { get; private set; } = new string[0];

        // Classes that a scene or prefab names and the build lacks, as "Scene: Class".
        public static readonly List<string> Missing = new List<string>();

        public static int FrameCount { get; private set; }
        public static bool InEndOfFrame { get; private set; }
        public static Scene ActiveScene { get; private set; }
        internal static Scene DontDestroyScene = new Scene(-1, "DontDestroyOnLoad");
        internal static Scene AssetScene = new Scene(-2, "Assets");

        // Plug-ins that run every frame after Update (tweens, timers) hook in here.
        public static event Action Updated;

        // Plug-ins that keep state across frames (tweens, timers) drop it here, as a new boot starts afresh.
        public static event Action Booted;

        internal static IEnumerable<UnityEngine.Object> LiveObjects { get { return live; } }

        // Starts a fresh engine: no objects, clock at zero, the given scenes and prefabs.
        public static void Boot(Assembly game, IDictionary<string, ObjectSpec[]> scenes, IDictionary<string, ObjectSpec> prefabs, string[] sceneOrder)
        {
            Booted?.Invoke();
            foreach (var o in live.ToArray()) o.destroyed = true;
            live.Clear();
            running.Clear();
            toStart.Clear();
            toDestroy.Clear();
            pending.Clear();
            prefabCache.Clear();
            pendingAwake.Clear();
            Missing.Clear();
            Placeholders.Reset();
            batchDepth = 0;
            requestedScene = null;
            requestedOperation = null;
            GameAssembly = game;
            Scenes = scenes;
            Prefabs = prefabs;
            SceneOrder = sceneOrder;
            FrameCount = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.levelLoadTime = 0f;
            ActiveScene = new Scene(nextSceneHandle++, "");
            UnityEngine.Random.InitState(0);
            Debug.unityLogger.logEnabled = true;
            PlayerPrefs.Reload();
        }

        public static int SceneIndex(string name) { return Array.IndexOf(SceneOrder, name); }

        public static string SceneName(int index) { return index >= 0 && index < SceneOrder.Length ? SceneOrder[index] : ""; }

        public static Type FindType(string fullName)
        {
            return GameAssembly?.GetType(fullName) ?? typeof(Host).Assembly.GetType(fullName);
        }

        internal static void Register(GameObject go)
        {
            live.Add(go);
            live.Add(go.transform);
        }

        internal static void Register(Component c) { live.Add(c); }

        internal static void Unregister(UnityEngine.Object o) { live.Remove(o); }

        internal static IEnumerable<UnityEngine.Object> FindObjects(Type type)
        {
            foreach (var o in live.ToArray())
            {
                if (o.destroyed || !type.IsInstanceOfType(o)) continue;
                var go = o as GameObject ?? (o as Component)?.gameObject;
                if (go != null && go.activeInHierarchy) yield return o;
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            var parts = name.Split('/');
            if (parts.Length == 1)
                return live.OfType<GameObject>().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            var rootName = parts[0].Length == 0 ? parts[1] : parts[0];
            foreach (var root in live.OfType<GameObject>().Where(g => g.transform.parent == null && g.name == rootName && g.activeInHierarchy).ToArray())
            {
                var t = root.transform;
                foreach (var p in parts.Skip(parts[0].Length == 0 ? 2 : 1))
                {
                    t = t?.children.FirstOrDefault(c => !c.destroyed && c.name == p && c.gameObject.activeInHierarchy);
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // Components added inside a batch wait for its end before Awake and OnEnable, so that a whole scene
        // (or clone, or blank object) is built and filled first.
        public static void Batch(Action build)
        {
            batchDepth++;
            try
            {
                build();
            }
            finally
            {
                batchDepth--;
                if (batchDepth == 0) FlushAwake();
            }
        }

        internal static bool InBatch { get { return batchDepth > 0; } }

        internal static void DeferAwake(Component c)
        {
            if (!pendingAwake.Contains(c)) pendingAwake.Add(c);
        }

        static void FlushAwake()
        {
            while (pendingAwake.Count > 0)
            {
                var batch = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (var c in batch)
                    if (!c.destroyed && c.gameObject.activeInHierarchy) Lifecycle.Activate(c);
            }
        }

        internal static void ScheduleStart(Behaviour b)
        {
            if (!b.started && !toStart.Contains(b)) toStart.Add(b);
        }

        internal static void CoroutineStarted(Coroutine c)
        {
            running.Add(c);
            c.Step();
        }

        internal static void ScheduleDestroy(UnityEngine.Object obj, float delay)
        {
            toDestroy.Add(new KeyValuePair<UnityEngine.Object, float>(obj, Time.time + delay));
        }

        // Real work that the clock waits for (a web request in flight), so a run is repeatable.
        public static void Track(Task task)
        {
            lock (pending) pending.Add(task);
        }

        public static void RequestScene(string name)
        {
            requestedScene = name;
            requestedOperation = null;
        }

        public static AsyncOperation RequestSceneAsync(string name)
        {
            requestedScene = name;
            var op = new AsyncOperation();
            var loaded = false;
            op.doneWhen = () => loaded;
            requestedOperation = op;
            pendingLoaded = () => { loaded = true; op.FireCompleted(); };
            return op;
        }

        static Action pendingLoaded;

        // Loads a scene now: the start's first scene, or a test's.
        public static void LoadScene(string name)
        {
            requestedScene = name;
            SwitchScene();
        }

        static void SwitchScene()
        {
            var name = requestedScene;
            var done = requestedOperation != null ? pendingLoaded : null;
            requestedScene = null;
            requestedOperation = null;
            foreach (var root in live.OfType<GameObject>().Where(g => g.transform.parent == null && g.sceneOf == ActiveScene && !g.destroyed).ToArray())
                root.DestroyNow();
            ActiveScene = new Scene(nextSceneHandle++, name);
            Time.levelLoadTime = Time.time;
            ObjectSpec[] roots;
            if (!Scenes.TryGetValue(name, out roots))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the start's scene list");
                roots = new ObjectSpec[0];
            }
            Batch(() =>
            {
                var built = roots.Select(r => Build(r, null, name)).ToList();
                for (int i = 0; i < roots.Length; i++) Placeholders.SetFields(roots[i], built[i], built);
                foreach (var go in built) Placeholders.FillTree(go);
                Placeholders.JoinWiring(name, built);
                foreach (var go in built) Placeholders.JoinWiring(go.name, new[] { go });
            });
            done?.Invoke();
        }

        internal static GameObject Build(ObjectSpec spec, Transform parent, string where)
        {
            var go = new GameObject(spec.Name);
            go.placeholder = true;
            if (parent != null) go.transform.SetParent(parent, false);
            else if (where == null) { go.isAsset = true; go.sceneOf = AssetScene; }
            if (!spec.Active) go.SetActive(false);
            foreach (var className in spec.Components)
            {
                var type = FindType(className);
                if (type == null)
                {
                    var note = (where ?? "prefab") + ": " + className;
                    if (!Missing.Contains(note)) Missing.Add(note);
                    Debug.LogWarning("The class " + className + " of " + (where ?? "a prefab") + " is not in the build");
                    continue;
                }
                go.AddComponent(type);
            }
            foreach (var child in spec.Children) Build(child, go.transform, where ?? "prefab");
            return go;
        }

        // A prefab asset, built once from the start's list (or blank), never awoken itself.
        internal static GameObject Prefab(string path)
        {
            GameObject go;
            if (prefabCache.TryGetValue(path, out go) && go) return go;
            ObjectSpec spec;
            if (!Prefabs.TryGetValue(path, out spec)) spec = new ObjectSpec(path.Substring(path.LastIndexOf('/') + 1));
            Batch(() =>
            {
                go = Build(spec, null, null);
                Placeholders.FillTree(go);
                Placeholders.JoinWiring(path, new[] { go });
            });
            prefabCache[path] = go;
            return go;
        }

        // One frame of the player loop.
        public static void Frame()
        {
            WaitForPending();
            FrameCount++;
            Time.frameCount = FrameCount;
            Time.unscaledDeltaTime = FrameStep;
            Time.unscaledTime += FrameStep;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            if (requestedScene != null) SwitchScene();
            RunStarts();
            foreach (var b in Updating()) Lifecycle.Call(b, "Update", null);
            Updated?.Invoke();
            RunInvokes();
            StepCoroutines(false);
            foreach (var b in Updating()) Lifecycle.Call(b, "LateUpdate", null);
            InEndOfFrame = true;
            StepCoroutines(true);
            InEndOfFrame = false;
            RunDestroys();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void RunSeconds(float seconds)
        {
            var end = Time.unscaledTime + seconds - FrameStep / 2f;
            while (Time.unscaledTime < end) Frame();
        }

        // Runs frames until the condition holds or the virtual time runs out; says whether it held.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            var end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Frame();
            }
            return true;
        }

        static void WaitForPending()
        {
            Task[] tasks;
            lock (pending)
            {
                pending.RemoveAll(t => t.IsCompleted);
                tasks = pending.ToArray();
            }
            if (tasks.Length > 0) Task.WaitAll(tasks.Select(t => t.ContinueWith(_ => { })).ToArray(), TimeSpan.FromSeconds(60));
        }

        static IEnumerable<Behaviour> Updating()
        {
            return live.OfType<Behaviour>().Where(b => b.started && !b.destroyed && b.isActiveAndEnabled).ToArray();
        }

        static void RunStarts()
        {
            for (int round = 0; round < 100 && toStart.Count > 0; round++)
            {
                var batch = toStart.ToArray();
                toStart.Clear();
                foreach (var b in batch)
                {
                    if (b.destroyed || b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    var result = Lifecycle.Call(b, "Start", null);
                    var mb = b as MonoBehaviour;
                    if (result is System.Collections.IEnumerator e && mb != null) mb.StartCoroutine(e);
                }
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in live.OfType<MonoBehaviour>().Where(m => m.invocations.Count > 0 && !m.destroyed && m.gameObject.activeInHierarchy).ToArray())
            {
                foreach (var inv in mb.invocations.Where(i => Time.time >= i.due).ToArray())
                {
                    if (inv.repeat > 0f) inv.due += inv.repeat;
                    else mb.invocations.Remove(inv);
                    Lifecycle.Call(mb, inv.methodName, null);
                }
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done)
                {
                    running.Remove(c);
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.Stop();
                    running.Remove(c);
                    continue;
                }
                if (c.WaitsForEndOfFrame != endOfFrame) continue;
                c.Step();
            }
        }

        static void RunDestroys()
        {
            var due = toDestroy.Where(d => Time.time >= d.Value).ToArray();
            foreach (var d in due)
            {
                toDestroy.Remove(d);
                if (!d.Key.destroyed) d.Key.DestroyNow();
            }
        }
    }
}
