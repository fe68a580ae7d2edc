// Stand-in for the Unity engine's services: Input, Time, Screen, PlayerPrefs (in memory),
// QualitySettings, Application, Resources, TextAsset, WWW, the Android bridge and the enums the
// scripts name. Unity itself cannot run here; the host (example/) sets the input of each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4,
        Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, WindowsPlayer, OSXEditor, LinuxPlayer }
    public enum SystemLanguage { English, Russian, German, French, Spanish, Unknown }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>What the player does in one frame, as the host sets it; EndFrame clears the
    /// presses, touches and clicks, while axes hold until changed.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>(), lastAxes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseHeld, mouseUp;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int i) => touches[i];
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        public static void EndFrame()
        {
            keysDown.Clear();
            touches.Clear();
            mouseDown = mouseUp = false;
            lastAxes = new Dictionary<string, float>(axes);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => timeScale / 60f;
        public static float smoothDeltaTime => deltaTime;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> All = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => All.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => All.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => All.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => All[key] = value;
        public static void SetFloat(string key, float value) => All[key] = value;
        public static void SetString(string key, string value) => All[key] = value;
        public static void DeleteKey(string key) => All.Remove(key);
        public static void DeleteAll() => All.Clear();
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static string loadedLevelName = "";
        /// <summary>The scene a script asked for; the host loads it and clears this.</summary>
        public static string levelToLoad;
        /// <summary>The stand-in cannot vouch for the copy it runs.</summary>
        public static bool genuine => false;
        public static void LoadLevel(string name) => levelToLoad = name;
        public static void Quit() => Console.WriteLine("Application.Quit");
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
    }

    public class TextAsset : Object
    {
        public readonly string text;
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.txt beside the program as a TextAsset; other assets are not
        /// shipped, so anything else is null.</summary>
        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return type == typeof(TextAsset) && File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    /// <summary>No network here: a download finishes at once with no text.</summary>
    public class WWW
    {
        public string text => "";
        public WWW(string url) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>A device stand-in for the Android bridge: its package manager reports no installer,
    /// as for a copy that was not installed from the store.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public T GetStatic<T>(string field) => (T)(object)new AndroidJavaObject(field == "currentActivity" ? "android.app.Activity" : field);
        public T Call<T>(string method, params object[] args) => (T)(method switch
        {
            "getPackageManager" => new AndroidJavaObject("android.content.pm.PackageManager"),
            "getPackageName" => "com.example.cubes",
            _ => (object)null,
        });
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
