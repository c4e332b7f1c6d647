// Stand-in for the Unity engine: Debug, PlayerPrefs, Resources, enums and small static services (GUI, Gizmos, Handheld...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Everything logged (Log, LogWarning, LogError, LogException), in order.</summary>
        public static readonly List<string> Messages = new List<string>();
        /// <summary>The LogError/LogException part of Messages.</summary>
        public static readonly List<string> Errors = new List<string>();

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Messages.Add(text);
            Console.WriteLine(prefix + text);
        }
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Errors.Add(message == null ? "Null" : message.ToString()); Write("[Error] ", message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { LogError(e.ToString()); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        internal static void Reset() { Messages.Clear(); Errors.Clear(); }
    }

    // In memory only.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T def) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : def; }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    // Files under <output>/Resources/, any extension. Text files give a TextAsset; other typed loads a blank
    // object of that type named after the file. The same path and type give the same object (asset cache).
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".txt", ".xml", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml" };
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif", ".tif", ".exr" };
        static readonly string[] audioExt = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };

        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(full);
            var file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = FindFile(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Type req = systemTypeInstance ?? typeof(Object), t = req;
            if (t.IsAbstract || t == typeof(Object) || (t.IsAssignableFrom(typeof(TextAsset)) && textExt.Contains(ext)))
            {
                if (textExt.Contains(ext)) t = typeof(TextAsset);
                else if (imageExt.Contains(ext)) t = typeof(Texture2D);
                else if (audioExt.Contains(ext)) t = typeof(AudioClip);
                else if (ext == ".mat") t = typeof(Material);
                else if (t.IsAbstract || t == typeof(Object)) t = typeof(TextAsset);
                if (!req.IsAssignableFrom(t)) return null;
            }
            if (t == typeof(Texture)) t = typeof(Texture2D);
            string key = path + "|" + t.FullName;
            Object found;
            if (cache.TryGetValue(key, out found) && found) return found;
            string name = Path.GetFileNameWithoutExtension(file);
            Object o;
            if (t == typeof(TextAsset)) o = new TextAsset(File.ReadAllText(file), name);
            else
            {
                o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                if (o is Texture) { ((Texture)o).width = 16; ((Texture)o).height = 16; }
                if (o is Material) ((Material)o).mainTexture = new Texture2D(16, 16) { name = name };
            }
            cache[key] = o;
            return o;
        }
        public static void UnloadUnusedAssets() { }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 800;
        public static float dpi = 160f;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        internal static string clicked;
        /// <summary>Host call: the button with this text is clicked in the next frame's OnGUI.</summary>
        public static void Click(string text) { clicked = text; }
        public static bool Button(Rect position, string text) { return text == clicked; }
        public static void Label(Rect position, string text) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    // The device's movie player: logs the movie and returns.
    public static class Handheld
    {
        public static readonly List<string> PlayedMovies = new List<string>();
        public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
        public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            PlayedMovies.Add(path);
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
        public static void Vibrate() { }
    }
}
