// Stand-in for the Unity engine: Debug, PlayerPrefs, Resources, enums and small static services (GUI, Gizmos, Handheld...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Everything logged (Log, LogError, LogException), in order.</summary>
        public static readonly List<string> Messages = new List<string>();

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Messages.Add(text);
            Console.WriteLine(prefix + text);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogException(Exception e) { LogError(e.ToString()); }
        internal static void Reset() { Messages.Clear(); }
    }

    // In memory only.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T def) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : def; }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    // Files under <output>/Resources/, any extension. Text files give a TextAsset; other typed loads a blank
    // object of that type named after the file. The same path and type give the same object (asset cache).
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".txt", ".xml", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml" };
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif", ".tif", ".exr" };
        static readonly string[] audioExt = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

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
                // Every texture reports 16 by 16 here, whatever the file's real image size, which
                // Unity would give instead.
                if (o is Texture) { ((Texture)o).width = 16; ((Texture)o).height = 16; }
                if (o is Material) ((Material)o).mainTexture = new Texture2D(16, 16) { name = name };
            }
            cache[key] = o;
            return o;
        }
    }

    public enum SystemLanguage
    {
        /// <summary>
        /// Only six languages, numbered 0 to 5, so their integer values differ from those in
        /// Unity's much longer SystemLanguage enum.
        /// </summary>
        Chinese, English, French, German, Spanish, Unknown
    }

    public enum KeyCode
    {
        Return = 13, Escape = 27, Q = 113, W = 119,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The index is ignored here, where Unity switches the active quality level.
        /// </summary>
        public static void SetQualityLevel(int index) { }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        internal static string clicked;
        /// <summary>Host call: the button with this text is clicked in the next frame's OnGUI.</summary>
        public static void Click(string text) { clicked = text; }
        /// <summary>
        /// True for any button whose text matches the last Click call, not on a real click; Label
        /// draws nothing.
        /// </summary>
        public static bool Button(Rect position, string text) { return text == clicked; }
        public static void Label(Rect position, string text) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public enum FullScreenMovieControlMode { CancelOnInput }
    public enum FullScreenMovieScalingMode { Fill }

    // The device's movie player: logs the movie and returns.
    public static class Handheld
    {
        public static readonly List<string> PlayedMovies = new List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            PlayedMovies.Add(path);
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
    }
}
