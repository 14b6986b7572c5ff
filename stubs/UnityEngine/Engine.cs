// Stand-in for the Unity engine (not Unity's code): the player loop. It keeps the scene's objects,
// calls the scripts' messages in Unity's order each frame, runs coroutines and Invokes, destroys at
// the end of the frame and loads scenes. The host and the tests drive it through this static API.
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
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, int frame)> invokes = new List<(MonoBehaviour, string, float, int)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int suspended, assetDepth;
        static string pendingScene;
        static AsyncOperation pendingOperation;

        /// <summary>Every line the engine and the stand-ins printed since the last reset.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Called with each line as it is printed (the host writes them out).</summary>
        public static Action<string> Echo;
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<string> Gui = new List<string>();
        /// <summary>Packages the Android device stand-in reports as installed.</summary>
        public static readonly List<string> InstalledPackages = new List<string>();
        public static string ActiveScene { get; private set; }
        public static int FrameCount { get; private set; }
        public static bool Online = true;
        public static bool QuitRequested { get; internal set; }

        public static IReadOnlyDictionary<string, object> Prefs { get { return PlayerPrefs.values; } }

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

        public static void Print(string line)
        {
            Log.Add(line);
            Echo?.Invoke(line);
        }

        public static void LogException(Exception e)
        {
            var site = e.TargetSite;
            Print("[exception] " + e.GetType().Name + ": " + e.Message + (site != null ? " (at " + site.DeclaringType?.Name + "." + site.Name + ")" : ""));
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>A prefab for Resources.Load, built as an asset the first time it is asked for.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out var prefab)) return prefab;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            return prefabs[path] = Asset(build);
        }

        /// <summary>Builds objects that stay out of the scene, as a prefab asset does.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        /// <summary>Forgets every object, the prefs, time and input: a fresh start of the app.</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            foreach (var p in prefabs.Values) p.destroyed = true;
            objects.Clear(); behaviours.Clear(); prefabs.Clear(); pendingAwake.Clear(); coroutines.Clear();
            invokes.Clear(); toDestroy.Clear(); Log.Clear(); Gui.Clear(); InstalledPackages.Clear();
            suspended = 0; assetDepth = 0; pendingScene = null; pendingOperation = null; ActiveScene = null;
            FrameCount = 0; Online = true; QuitRequested = false;
            Time.Reset(); PlayerPrefs.values.Clear(); Input.Reset(); GUI.Reset(); AudioListener.pause = false;
            QualitySettings.level = 0; Random.InitState(0); Social.Reset(); Physics.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset(); Heyzap.HeyzapAds.Reset();
            Purchasing.CodelessIAPStoreListener.Reset(); RCC_Settings.Reset(); GameControl.driving = false;
        }

        /// <summary>Builds the named scene now, without running a frame.</summary>
        public static void LoadScene(string name) { LoadNow(name); }

        /// <summary>Runs frames for that many seconds of frame time (paused or not).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            FrameCount++;
            if (FrameCount > 1) Time.Advance();
            Input.BeginFrame();
            RunStarts();
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame, and neither runs
                // while timeScale is 0. Unity instead runs FixedUpdate on its own fixed timestep,
                // which can mean zero or several calls in one frame.
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Broadcast("Update");
            Animator.StepAll();
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            GUI.Reset();
            Gui.Clear();
            // OnGUI is broadcast once per frame here. Unity calls it at least twice per frame, for
            // the layout and repaint events, and once more for each input event.
            Broadcast("OnGUI");
            RunCoroutines(true);
            DestroyPending();
            Input.EndFrame();
            if (pendingOperation != null && (pendingOperation.progress = Math.Min(1f, pendingOperation.progress + 0.3f)) >= 1f)
            {
                pendingOperation.done = true;
                pendingOperation = null;
            }
            if (pendingScene != null && pendingOperation == null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            pendingScene = name;
            pendingOperation = operation;
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("no scene " + name);
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept) DestroyNow(go);
            ActiveScene = name;
            Print("[scene] " + name);
            suspended++;
            try { build(); }
            finally { suspended--; if (suspended == 0) Flush(); }
        }

        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) go.asset = true;
            else objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.asset) behaviours.Add(mb);
            if (suspended > 0) pendingAwake.Add(c);
            else Activate(c);
        }

        static void Flush()
        {
            var list = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (var c in list) Activate(c);
        }

        /// <summary>Awake, then OnEnable, when the component is alive on an active object.</summary>
        static void Activate(Component c)
        {
            if (c.destroyed || c.gameObject.asset || !c.gameObject.activeInHierarchy) return;
            if (!c.awakened)
            {
                c.awakened = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Call(c, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.asset || suspended > 0) return;
            foreach (var c in Tree(go).SelectMany(o => o.components.ToArray()).ToArray())
            {
                if (active) Activate(c);
                else
                {
                    Disable(c);
                    foreach (var co in coroutines) if (co.owner == c) co.done = true;
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject.asset || suspended > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Activate(b);
            else Disable(b);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var o in Tree(child.gameObject)) yield return o;
        }

        static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.awakened || mb.destroyed || !mb.enabled || mb.gameObject.dying || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = any = true;
                    Call(mb, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        /// <summary>Sends a physics message to every script on the object, as Unity does.</summary>
        internal static void Send(GameObject go, string message, object argument)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && c.awakened && !c.destroyed) Call(c, message, argument);
        }

        internal static MethodInfo Method(Type type, string name, int arguments)
        {
            var key = (type, name, arguments);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            return methods[key] = found;
        }

        /// <summary>Calls a script's method by name (a returned IEnumerator runs as a coroutine); an
        /// exception is logged and the frame goes on.</summary>
        internal static object Call(Component target, string name, params object[] args)
        {
            try
            {
                var result = CallOrThrow(target, name, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine, null);
                return result;
            }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static object CallOrThrow(Component target, string name, object[] args)
        {
            var method = Method(target.GetType(), name, args.Length);
            if (method == null) return null;
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("[log] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines) if (co.owner == owner && co.name == name) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.frame = FrameCount;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; break; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                break;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if ((co.wait is WaitForEndOfFrame) != endOfFrame || !Ready(co)) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _: return true;
                case WaitForSeconds _: return co.frame < FrameCount && Time.time >= co.resumeAt - 1e-4f;
                case IWait op: return co.frame < FrameCount && op.Done;
                case Coroutine other: return other.done;
                default: return co.frame < FrameCount;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, Time.time + time, FrameCount)); }

        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && i.method == method); }

        static void RunInvokes()
        {
            foreach (var due in invokes.Where(i => i.frame < FrameCount && Time.time >= i.at - 1e-4f).ToArray())
            {
                if (!invokes.Remove(due) || due.owner.destroyed) continue;
                Call(due.owner, due.method);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) foreach (var o in Tree(go)) o.dying = true;
            toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                var obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c) DestroyComponent(c);
                else obj.destroyed = true;
            }
        }

        static void DestroyNow(GameObject go)
        {
            var tree = Tree(go).ToArray();
            if (go.activeInHierarchy) foreach (var o in tree) foreach (var c in o.components.ToArray()) Disable(c);
            foreach (var o in tree) foreach (var c in o.components.ToArray()) if (c.awakened) Call(c, "OnDestroy");
            go.transform.parent?.children.Remove(go.transform);
            foreach (var o in tree)
            {
                o.destroyed = true;
                foreach (var c in o.components) { c.destroyed = true; if (c is MonoBehaviour mb) behaviours.Remove(mb); }
                objects.Remove(o);
            }
        }

        static void DestroyComponent(Component c)
        {
            // Destroying a Transform is ignored here without a word. Unity also refuses, but it
            // logs an error saying the game object should be destroyed instead.
            if (c is Transform) return;
            if (c.gameObject.activeInHierarchy) Disable(c);
            if (c.awakened) Call(c, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            if (c is MonoBehaviour mb) behaviours.Remove(mb);
        }

        /// <summary>Instantiate: copies the object with its children, components and the fields
        /// Unity serializes; references inside the copied tree point at the copies.</summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            suspended++;
            try
            {
                var copy = CloneTree(source, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                copy.name = source.name + "(Clone)";
                var t = copy.transform;
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                else if (parent == null) { t.localPosition = source.transform.position; t.localRotation = source.transform.rotation; }
                return (Object)map[original];
            }
            finally { suspended--; if (suspended == 0) Flush(); }
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components) if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (var t = source.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(target, CloneValue(f.GetValue(source), map));
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return value;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CloneValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CloneValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var newValue = Activator.CreateInstance(type);
                CopyFields(value, newValue, map);
                return newValue;
            }
            return value;
        }

        /// <summary>Reads the prefs file the host keeps (one "type key value" line each).</summary>
        public static void LoadPrefs(string path)
        {
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[0] == "int") PlayerPrefs.SetInt(parts[1], int.Parse(parts[2]));
                else if (parts[0] == "float") PlayerPrefs.SetFloat(parts[1], float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture));
                else PlayerPrefs.SetString(parts[1], parts[2]);
            }
        }

        public static void SavePrefs(string path)
        {
            File.WriteAllLines(path, PlayerPrefs.values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" +
                (p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));
        }

        public static void PressKey(KeyCode key) { Input.queuedKeys.Add(key); }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        public static void Drag(float dx, float dy) { Input.queuedTouches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, dy) }); }
    }

    /// <summary>A yield instruction that is done once its work is.</summary>
    internal interface IWait
    {
        bool Done { get; }
    }

    /// <summary>
    /// Unlike Unity's class, this one derives from no YieldInstruction base. Ready recognizes it
    /// only by its own type.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }
}
