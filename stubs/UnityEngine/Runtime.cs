// Stand-in for the Unity engine (not Unity's code): time, prefs, the application, input, the
// screen and its immediate-mode GUI, resources, scene loading and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>One frame is 0.02 s; deltaTime is scaled, unscaledDeltaTime is not.</summary>
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        internal static void Advance()
        {
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
        }

        internal static void Reset() { timeScale = 1f; time = 0f; unscaledTime = 0f; }
    }

    /// <summary>Values keep their type: GetInt on a key saved as a float answers the default.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        /// <summary>
        /// Empty body: values live only in memory and are lost when the process ends, while Unity
        /// writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability
        {
            get { return Engine.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// The address is printed and nothing is opened, unlike Unity, which hands it to the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("[url] " + url); }

        /// <summary>
        /// Only a flag is set for the host to read; play goes on until the host acts on it.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("[log] " + message); }
        public static void LogWarning(object message) { Engine.Print("[log] " + message); }
    }

    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Keys and touches last one frame; axes are held until changed.</summary>
    public static class Input
    {
        internal static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
        internal static readonly List<Touch> queuedTouches = new List<Touch>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<KeyCode> keys = new List<KeyCode>();
        static Touch[] touchList = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

        internal static void BeginFrame()
        {
            keys.AddRange(queuedKeys);
            queuedKeys.Clear();
            touchList = queuedTouches.ToArray();
            queuedTouches.Clear();
        }

        internal static void EndFrame()
        {
            keys.Clear();
            touchList = new Touch[0];
        }

        internal static void Reset() { EndFrame(); queuedKeys.Clear(); queuedTouches.Clear(); axes.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, whatever the window or device, while Unity reports the real screen
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class QualitySettings
    {
        internal static int level;

        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Resources
    {
        /// <summary>The prefabs the host registers.</summary>
        public static Object Load(string path) { return Engine.LoadPrefab(path); }
    }

    public class AsyncOperation : IWait
    {
        internal bool done;

        public float progress { get; internal set; }
        public bool isDone { get { return done; } }
        bool IWait.Done { get { return isDone; } }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Records what is drawn in the frame (Engine.Gui).</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }

        public static void Label(Rect position, string text, GUIStyle style) { Engine.Gui.Add("label \"" + text + "\" at " + position); }

        public static void DrawTexture(Rect position, Texture image)
        {
            Engine.Gui.Add(string.Format(CultureInfo.InvariantCulture, "texture {0} at {1} alpha {2:0.000} depth {3}", image?.name, position, color.a, depth));
        }

        internal static void Reset() { color = Color.white; depth = 0; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads at the end of the frame; the async load's progress rises over a few frames.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Engine.RequestScene(sceneName, operation);
            return operation;
        }
    }
}
