// Stand-in for Unity's runtime services: Time, Input, Debug, Application, PlayerPrefs (kept in a
// JSON file), JsonUtility, WWW.EscapeURL, ScreenCapture (no renderer: a blank PNG), the Android
// device's clock through AndroidJavaClass, and the attributes that the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static float unscaled;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get { return unscaled; } }

        internal static void Advance(float seconds)
        {
            unscaled += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Escape, Space, Return }

    public static class Input
    {
        static KeyCode key;
        static bool mouseDown;

        public static Vector3 mousePosition { get; set; }

        /// <summary>Host control: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode k) { key = k; }

        /// <summary>Host control: the mouse button is down for the next frame.</summary>
        public static void PressMouse() { mouseDown = true; }

        public static bool GetKeyDown(KeyCode k) { return key == k; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        internal static void EndFrame()
        {
            key = KeyCode.None;
            mouseDown = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }

        public static void Quit() { Engine.QuitRequested = true; }

        /// <summary>No browser or store app: prints the address that the device would open.</summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string path;

        /// <summary>The file that keeps the values, by default playerprefs.json in the working directory.</summary>
        public static string FilePath
        {
            get { return path ?? "playerprefs.json"; }
            set { path = value; store = null; }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key); }
        public static int GetInt(string key) { return Data.Ints.TryGetValue(key, out var v) ? v : 0; }
        public static string GetString(string key) { return Data.Strings.TryGetValue(key, out var v) ? v : ""; }
        public static void SetInt(string key, int value) { Data.Ints[key] = value; }
        public static void SetString(string key, string value) { Data.Strings[key] = value; }
        /// <summary>
        /// Values reach the file only here; Unity also writes PlayerPrefs on its own when the
        /// application quits.
        /// </summary>
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public fields and public settable properties are written, but private fields are not,
        /// even with SerializeField; Unity's JsonUtility writes public and SerializeField fields
        /// and no properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s); }
    }

    public static class ScreenCapture
    {
        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String(BlankPng));
            Console.WriteLine("Screenshot: " + filename);
        }
    }

    /// <summary>
    /// The Android device: only android.os.SystemClock.elapsedRealtime answers, called through its
    /// class; no object of a Java class can be made (SystemClock has no public constructor).
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className) { throw new NotSupportedException("new " + className + "() is not on this device"); }

        internal AndroidJavaObject(string className, bool isClass) { this.className = className; }

        public T CallStatic<T>(string methodName)
        {
            if (className == "android.os.SystemClock" && methodName == "elapsedRealtime")
                return (T)(object)Engine.DeviceMilliseconds;
            throw new NotSupportedException(className + "." + methodName + " is not on this device");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
