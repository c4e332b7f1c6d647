// Stand-in for the Unity engine: the frame loop (Engine, the host's part), Time, Input and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Host API of the stand-in. One Frame: Time advances by dt*timeScale; Start for new components;
    // FixedUpdate (only when timeScale > 0), Update, coroutines, LateUpdate, OnGUI, then every action of
    // Tickers (LeanTween adds its LeanTween.Update there); then due Destroy calls; then a pending LoadLevel.
    public static class Engine
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<GameObject> assets = new List<GameObject>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double time;
        internal static int frameCount;
        internal static string pendingLevel;
        static readonly Dictionary<string, int> levelIndex = new Dictionary<string, int>();

        /// <summary>Builds the objects of a scene when Application.LoadLevel(name) takes effect.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Run once per frame after LateUpdate (LeanTween adds LeanTween.Update here when it starts a tween). Emptied by Clear.</summary>
        public static readonly List<Action> Tickers = new List<Action>();
        /// <summary>Exceptions thrown by game code called from the engine (also logged with Debug.LogException).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void Frame(float dt = 1f / 60f)
        {
            frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            Input.BeginFrame();

            foreach (var go in SceneObjects())
                foreach (var c in go.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || !mb.live || mb.started || mb.destroyed) continue;
                    mb.started = true;
                    var r = CallLife(mb, "Start");
                    if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
                }
            // FixedUpdate runs exactly once per frame whatever dt is, unlike Unity, which runs it
            // zero or more times per frame on a fixed timestep; Time.deltaTime inside it is this
            // frame's dt*timeScale, not a fixed step.
            if (Time.timeScale > 0) Pass("FixedUpdate");
            Pass("Update");
            foreach (var co in coroutines.ToArray()) if (co.Ready()) co.Step();
            coroutines.RemoveAll(c => c.done);
            Pass("LateUpdate");
            Pass("OnGUI");
            GUI.clicked = null;
            foreach (var t in Tickers.ToArray())
            {
                try { t(); } catch (Exception e) { LogException(e); }
            }
            DestroyDue();
            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                LoadNow(level);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) Frame(dt);
        }

        public static void Clear()
        {
            foreach (var go in scene.ToArray()) if (!go.destroyed && go.transform.parentT == null) DestroyNow(go);
            foreach (var go in scene.Concat(assets).ToArray()) go.destroyed = true;
            scene.Clear(); assets.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            pendingLevel = null; SceneBuilder = null;
            time = 0; frameCount = 0;
            Time.timeScale = 1f; Time.deltaTime = 0f;
            Input.Reset();
            GUI.clicked = null;
            PlayerPrefs.DeleteAll();
            Application.loadedLevelName = ""; levelIndex.Clear();
            Resources.cache.Clear();
            AudioListener.volume = 1f;
            Handheld.PlayedMovies.Clear();
            Tickers.Clear();
            Debug.Reset();
            Exceptions.Clear();
        }

        /// <summary>Turns a host-built object (with children) into a prefab: out of the scene, no Awake/Update, never destroyed by loads.</summary>
        public static void MakeAsset(GameObject go)
        {
            var all = new List<GameObject>();
            go.CollectSubtree(all);
            foreach (var g in all)
            {
                g.isAsset = true;
                scene.Remove(g);
                if (!assets.Contains(g)) assets.Add(g);
                foreach (var co in coroutines) if (co.owner != null && co.owner.gameObject == g) co.done = true;
            }
        }

        // ---- scene bookkeeping
        internal static void Register(GameObject go) { scene.Add(go); }
        internal static GameObject[] SceneObjects() { return scene.Where(g => !g.destroyed).ToArray(); }

        static void Pass(string method)
        {
            foreach (var go in SceneObjects())
                foreach (var c in go.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb.live && mb.started && !mb.destroyed) CallLife(mb, method);
                }
        }

        static void LoadNow(string level)
        {
            foreach (var go in scene.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.dontDestroy) DestroyNow(go);
            int index;
            // The index passed to OnLevelWasLoaded is the order in which level names were first
            // loaded since Clear, from 0, unlike Unity, where it is the scene's build index;
            // loading "B" then "A" gives 0 then 1, and loading "B" again gives 0.
            if (!levelIndex.TryGetValue(level, out index)) levelIndex[level] = index = levelIndex.Count;
            Application.loadedLevelName = level;
            if (SceneBuilder != null) SceneBuilder(level);
            foreach (var go in SceneObjects())
                go.Send("OnLevelWasLoaded", index, true, SendMessageOptions.DontRequireReceiver);
        }

        // ---- activation: Awake once when first active; OnEnable/OnDisable when "enabled and active" changes.
        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
        {
            var all = new List<GameObject>();
            root.CollectSubtree(all);
            return all.Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
        }

        internal static void ApplyActiveStates(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var kv in before)
            {
                var go = kv.Key;
                bool now = go.activeInHierarchy;
                if (now == kv.Value) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (now) Wake(c);
                    else
                    {
                        if (c is Behaviour) Refresh((Behaviour)c);
                        if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
                    }
                }
            }
        }

        internal static void Wake(Component c)
        {
            var go = c.gameObject;
            if (c.destroyed || go.isAsset || !go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                CallLife(c, "Awake");
            }
            if (c is Behaviour) Refresh((Behaviour)c);
        }

        internal static void Refresh(Behaviour b)
        {
            bool should = !b.destroyed && b.awoken && b.enabled && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;
            if (should == b.live) return;
            b.live = should;
            CallLife(b, should ? "OnEnable" : "OnDisable");
        }

        // ---- destroy
        internal static void ScheduleDestroy(Object o, float t) { pendingDestroy.Add(new KeyValuePair<Object, double>(o, time + t)); }

        static void DestroyDue()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroy.Where(kv => kv.Value <= time + 1e-6).ToList();
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(kv => kv.Value <= time + 1e-6);
                foreach (var kv in due) if (!kv.Key.destroyed) DestroyNow(kv.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            if (go != null)
            {
                var all = new List<GameObject>();
                go.CollectSubtree(all);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour && ((Behaviour)c).live) { ((Behaviour)c).live = false; CallLife(c, "OnDisable"); }
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                    {
                        if (c.awoken && !c.destroyed) CallLife(c, "OnDestroy");
                        c.destroyed = true;
                    }
                foreach (var g in all) { g.destroyed = true; scene.Remove(g); }
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                return;
            }
            var comp = o as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                var b = comp as Behaviour;
                if (b != null && b.live) { b.live = false; CallLife(b, "OnDisable"); }
                if (comp.awoken) CallLife(comp, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            o.destroyed = true;
        }

        // ---- reflection: methods of any access level, inherited ones too, in MonoBehaviour subclasses.
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMessageMethod(Type type, string name, object value)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + (value == null ? "" : value.GetType().FullName);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            MethodInfo zero = null, one = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && zero == null) zero = m;
                    else if (ps.Length == 1 && one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) one = m;
                }
            found = value != null ? (one ?? zero) : (zero ?? one);
            methodCache[key] = found;
            return found;
        }

        internal static object[] Args(MethodInfo m, object value)
        {
            var ps = m.GetParameters();
            if (ps.Length == 0) return null;
            var t = ps[0].ParameterType;
            return new object[] { value ?? (t.IsValueType ? Activator.CreateInstance(t) : null) };
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return null; }
        }

        static object CallLife(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return null;
            var m = FindMessageMethod(c.GetType(), name, null);
            if (m == null || m.GetParameters().Length != 0) return null;
            return Invoke(c, m, null);
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get; internal set; }
        static float scale = 1f;
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
    }

    // Input: host presses make GetKeyDown/anyKeyDown true for the next frame only; releases make GetKeyUp true likewise.
    public static class Input
    {
        static readonly HashSet<KeyCode> downNext = new HashSet<KeyCode>(), upNext = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<string> bDownNext = new HashSet<string>(), bDown = new HashSet<string>();
        static readonly HashSet<int> mouseUpNext = new HashSet<int>(), mouseUp = new HashSet<int>();

        // host calls
        public static void Press(KeyCode key) { downNext.Add(key); }
        public static void Release(KeyCode key) { upNext.Add(key); }
        public static void PressButton(string button) { bDownNext.Add(button); }
        public static void ClickMouse(int button) { mouseUpNext.Add(button); }

        static void Move<T>(HashSet<T> from, HashSet<T> to) { to.Clear(); to.UnionWith(from); from.Clear(); }
        internal static void BeginFrame() { Move(downNext, down); Move(upNext, up); Move(bDownNext, bDown); Move(mouseUpNext, mouseUp); }
        internal static void EndFrame() { down.Clear(); up.Clear(); bDown.Clear(); mouseUp.Clear(); }
        internal static void Reset()
        {
            EndFrame();
            downNext.Clear(); upNext.Clear(); bDownNext.Clear(); mouseUpNext.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetButtonDown(string name) { return bDown.Contains(name); }
        public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }
        public static bool anyKeyDown { get { return down.Count > 0 || bDown.Count > 0; } }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "UnityStandInPersistentData");
        /// <summary>
        /// The path is a folder under the temp directory and the host can set it, unlike Unity,
        /// where persistentDataPath is read-only and chosen per platform.
        /// </summary>
        public static string persistentDataPath { get { return dataPath; } set { dataPath = value; } }
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Settable, with an English default, unlike Unity, where systemLanguage is read-only and
        /// reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // Takes effect at the end of the current (or next) Engine.Frame.
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        // There is no renderer: writes a blank PNG at path (relative to the current directory).
        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 0); }
        /// <summary>
        /// superSize is ignored and the file is always a blank 16x16 PNG written at once, unlike
        /// Unity, which saves the rendered screen, enlarged by superSize when it is above 1.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            var full = Path.GetFullPath(filename);
            var dir = Path.GetDirectoryName(full);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(full, new Texture2D(16, 16).EncodeToPNG());
        }
    }
}
