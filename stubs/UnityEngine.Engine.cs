// Stand-in for Unity's player loop, which no Unity runs here. Engine keeps the live objects, runs
// a frame (Start, FixedUpdate, Update, coroutines, tweens, then the end of the frame: scene loads
// and destroys), and resets everything for the host and the tests. Time is simulated: 0.02 s a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame here lasts exactly this long and runs FixedUpdate once, whereas Unity's
        /// frames vary in length and run FixedUpdate zero or more times each, at
        /// Time.fixedDeltaTime.
        /// </summary>
        public const float FrameSeconds = 0.02f;

        /// <summary>Where Resources.Load looks (src/Resources, copied beside the build).</summary>
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Where scenes live, in the prefab form (example/Scenes, copied beside the build).</summary>
        public static string SceneFolder = Path.Combine(AppContext.BaseDirectory, "Scenes");
        /// <summary>Build index to scene name; index 0 is the scene Start.</summary>
        public static readonly List<string> BuildScenes = new List<string> { "Start" };

        public static bool QuitRequested;

        internal static bool buildingAsset;
        internal static bool holdAwake;
        internal static string activeScene = "Start";

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> sceneLoads = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly List<string> sceneUnloads = new List<string>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float resumeAt;
            public int afterFrame;
        }

        /// <summary>Roots of the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(o => !o.destroyed && o.rectTransform.parentTransform == null).ToList(); }
        }

        /// <summary>Forgets every object, time, pending load, coroutine, tween and the store's answer.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            sceneLoads.Clear();
            sceneUnloads.Clear();
            routines.Clear();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Resources.Reset();
            LeanTween.reset();
            Purchasing.UnityPurchasing.Reset();
            QuitRequested = false;
            activeScene = "Start";
        }

        internal static void Register(GameObject go) { go.scene = activeScene; objects.Add(go); }

        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

        // ---------------------------------------------------------------- frames

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameSeconds);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance(FrameSeconds);
            Input.BeginFrame();
            List<MonoBehaviour> now = behaviours.ToList();
            foreach (MonoBehaviour mb in now)
                if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in now)
                if (Runs(mb) && mb.started) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in now)
                if (Runs(mb) && mb.started) Call(mb, "Update");
            StepRoutines();
            LeanTween.Step(FrameSeconds);
            EndOfFrame();
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

        /// <summary>The end of a frame: scene loads and unloads, then due destroys.</summary>
        public static void EndOfFrame()
        {
            while (sceneLoads.Count > 0 || sceneUnloads.Count > 0)
            {
                foreach (string unload in sceneUnloads.ToList())
                {
                    sceneUnloads.Remove(unload);
                    foreach (GameObject root in Roots.Where(r => r.scene == unload)) DestroyNow(root);
                }
                if (sceneLoads.Count > 0)
                {
                    KeyValuePair<string, LoadSceneMode> load = sceneLoads[0];
                    sceneLoads.RemoveAt(0);
                    BuildScene(load.Key, load.Value);
                }
            }
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToList())
                if (d.Value <= Time.time)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
        }

        // ---------------------------------------------------------------- callbacks

        /// <summary>Calls a message method (Awake, Start, Update...) found by name, public or not, on
        /// the class or the nearest base class declaring it. An exception is logged and the frame
        /// goes on, as in Unity.</summary>
        internal static bool Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = FindMethod(mb.GetType(), method);
            if (m == null) return false;
            // The method's return value is dropped, so a Start declared as IEnumerator only
            // creates its enumerator and none of its body runs, whereas Unity runs such a Start as
            // a coroutine.
            Guard(mb.GetType().Name + "." + method, () => m.Invoke(mb, null));
            return true;
        }

        public static void Guard(string what, Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(what, e.InnerException); }
            catch (Exception e) { Debug.LogException(what, e); }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static void CallAwake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            // Only Awake is sent; Unity also calls OnEnable right after Awake on an enabled
            // component, which this method does not.
            Call(mb, "Awake");
        }

        /// <summary>Awakes every component not yet awake in an object that is now active.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (holdAwake || go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) CallAwake(mb);
            foreach (Transform child in go.rectTransform.children.ToArray()) AwakeTree(child.owner);
        }

        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed) Call(mb, "OnApplicationQuit");
        }

        /// <summary>Calls a public method on the object's components (or the object itself) with
        /// text arguments, as a button or event trigger wired to it in the editor does.</summary>
        public static bool Invoke(GameObject go, string method, string[] args)
        {
            foreach (object target in go.components.Where(c => !c.destroyed).Cast<object>().Append(go).ToList())
                foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    if (m.Name == method && m.GetParameters().Length == args.Length)
                    {
                        object[] values = m.GetParameters().Select((p, i) => ConvertText(args[i], p.ParameterType)).ToArray();
                        m.Invoke(target, values);
                        return true;
                    }
            return false;
        }

        public static object ConvertText(string text, Type type)
        {
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        // ---------------------------------------------------------------- destroy

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.rectTransform.children.ToArray()) DestroyNow(child.owner);
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Call(mb, "OnDestroy");
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                go.rectTransform.parentTransform?.children.Remove(go.rectTransform);
                objects.Remove(go);
                behaviours.RemoveAll(b => b.owner == go);
            }
            else if (obj is Component comp && !(comp is Transform))
            {
                if (comp is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                comp.destroyed = true;
                comp.owner.components.Remove(comp);
                behaviours.Remove(comp as MonoBehaviour);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.scene = "DontDestroyOnLoad";
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Resume(r);
            return new Coroutine();
        }

        static void StepRoutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (Time.time >= r.resumeAt && Time.frameCount > r.afterFrame) Resume(r);
            }
        }

        static void Resume(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more = false;
                Guard("coroutine of " + r.owner.GetType().Name, () => more = top.MoveNext());
                if (!more) { r.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                // Only a nested IEnumerator and WaitForSeconds are understood; any other yielded
                // value waits until the next frame. So yielding the Coroutine that StartCoroutine
                // returns does not wait for that coroutine to end, as it does in Unity.
                r.resumeAt = top.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
                r.afterFrame = Time.frameCount;
                return;
            }
            routines.Remove(r);
        }

        // ---------------------------------------------------------------- scenes and lookup

        internal static void QueueLoad(string scene, LoadSceneMode mode) { sceneLoads.Add(new KeyValuePair<string, LoadSceneMode>(scene, mode)); }

        internal static void QueueUnload(string scene) { sceneUnloads.Add(scene); }

        /// <summary>Builds a scene at once (the host's first scene).</summary>
        public static void LoadSceneNow(string scene) { BuildScene(scene, LoadSceneMode.Single); }

        static void BuildScene(string scene, LoadSceneMode mode)
        {
            string file = Path.Combine(SceneFolder, scene + ".prefab");
            if (!File.Exists(file)) { Debug.LogError("Scene '" + scene + "' couldn't be loaded: no " + file); return; }
            string previous = activeScene;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in Roots.Where(r => r.scene != "DontDestroyOnLoad")) DestroyNow(root);
                previous = scene;
            }
            activeScene = scene;
            Prefab.BuildScene(File.ReadAllText(file));
            activeScene = previous;
        }

        /// <summary>An object by name anywhere, or by a path from a root.</summary>
        public static GameObject Find(string path, bool includeInactive)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in Roots)
            {
                if (parts.Length == 2)
                {
                    if (root.name != parts[0]) continue;
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && (includeInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
                    continue;
                }
                GameObject hit = FindByName(root, path, includeInactive);
                if (hit != null) return hit;
            }
            return null;
        }

        static GameObject FindByName(GameObject go, string name, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.rectTransform.children.ToArray())
            {
                GameObject hit = FindByName(child.owner, name, includeInactive);
                if (hit != null) return hit;
            }
            return null;
        }
    }
}
