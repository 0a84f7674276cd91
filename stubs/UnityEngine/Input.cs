// Stand-in for Unity's Input and PlayerPrefs. The keyboard, the mouse and the touch screen are a
// device that the host sets (SetAxis, SetButton, SetKey, SetMouse, SetTouches); the Down and Up
// queries are true only in the frame where the state changed. PlayerPrefs are kept in a file whose
// path is a setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Space, UpArrow, DownArrow, LeftControl }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> now = new HashSet<string>();
        static HashSet<string> before = new HashSet<string>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get; private set; }

        // The host's side: the device's state, read from the next frame on.
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool down) { Hold(name, down); }
        public static void SetKey(KeyCode key, bool down) { Hold("key " + key, down); }
        public static void SetMouse(Vector3 position) { mousePosition = position; }

        // Fingers on the screen; as in Unity, a touch also holds the left mouse button.
        public static void SetTouches(int count)
        {
            touchCount = count;
            Hold("mouse 0", count > 0);
        }

        static void Hold(string name, bool down)
        {
            if (down) held.Add(name);
            else held.Remove(name);
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            now.Clear();
            before.Clear();
            mousePosition = Vector3.zero;
            touchCount = 0;
        }

        internal static void NextFrame()
        {
            before = now;
            now = new HashSet<string>(held.Concat(axes.Where(a => a.Value != 0).Select(a => a.Key)));
        }

        // A button is also an axis of 0 or 1, as Unity's button axes are.
        public static float GetAxis(string name)
        {
            if (axes.TryGetValue(name, out float v) && v != 0) return v;
            return now.Contains(name) ? 1 : 0;
        }

        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static bool GetButton(string name) { return now.Contains(name); }
        public static bool GetButtonDown(string name) { return now.Contains(name) && !before.Contains(name); }
        public static bool GetButtonUp(string name) { return !now.Contains(name) && before.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetButton("key " + key); }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown("key " + key); }
        public static bool GetMouseButton(int button) { return GetButton("mouse " + button); }
        public static bool anyKey { get { return now.Count > 0; } }
        public static bool anyKeyDown { get { return now.Any(n => !before.Contains(n)); } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        // The file the prefs live in; by default PlayerPrefs.txt in the working folder.
        public static string FilePath
        {
            get { return path; }
            set { path = value; data = null; }
        }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        data[p[1]] = p[0] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                            : p[0] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                    }
                return data;
            }
        }

        static void Set(string key, object value)
        {
            Data[key] = value;
            Save();
        }

        static T Get<T>(string key, T fallback)
        {
            return Data.TryGetValue(key, out object v) && v is T t ? t : fallback;
        }

        public static void Save()
        {
            File.WriteAllLines(path, Data.Select(d => (d.Value is int ? "int" : d.Value is float ? "float" : "string")
                + "\t" + d.Key + "\t" + Convert.ToString(d.Value, CultureInfo.InvariantCulture)));
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int fallback = 0) { return Get(key, fallback); }
        public static float GetFloat(string key, float fallback = 0) { return Get(key, fallback); }
        public static string GetString(string key, string fallback = "") { return Get(key, fallback); }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Data.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            data = new Dictionary<string, object>();
            Save();
        }
    }
}
