// Stand-in for the Unity engine: saved preferences, resources, the application, scenes, input and
// the phone's native side. The host (the example) drives it through Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Kept in the file PlayerPrefs.txt in Application.persistentDataPath, one
    /// "type, key, value" line each, so values last between starts.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3) values[parts[1]] = parts[0] == "i" ? (object)int.Parse(parts[2]) : parts[2];
                    }
                }
                return values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        /// <summary>
        /// Only this call writes the file; Unity also writes preferences when the application
        /// quits, so here values set without Save are not kept.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"),
                Values.Select(p => (p.Value is int ? "i" : "s") + "\t" + p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    /// <summary>Files under Resources/ next to the binaries: a .mat file is a blank material of
    /// that name, any other file a TextAsset.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder)) return null;
            string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            if (file == null) return null;
            Object asset = Path.GetExtension(file) == ".mat" ? (Object)new Material(Path.GetFileName(path)) : new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        /// <summary>
        /// Does nothing here, while Unity frees assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>The folder the environment variable UNITY_PERSISTENT_DATA_PATH names, else one
        /// in the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DressUp");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) { World.pendingScene = name; }
        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call that reached the native side, as "Method(arg, arg)".</summary>
        public static readonly List<string> calls = new List<string>();

        public T GetStatic<T>(string fieldName) where T : class
        {
            // No Java field is read: asking for an AndroidJavaObject gives a new empty one and any
            // other type gives null, while Unity returns the named static field's value.
            return typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject() as T : null;
        }

        /// <summary>Prints and records the call; the answers come from the host as messages.</summary>
        public void Call(string methodName, params object[] args)
        {
            string call = methodName + "(" + string.Join(", ", args) + ")";
            calls.Add(call);
            Console.WriteLine("native: " + call);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored, while Unity looks up that Java class.
        /// </summary>
        public AndroidJavaClass(string className) { }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>What the host feeds for the coming frame.</summary>
    public static class Input
    {
        internal static bool down, held, up;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is ever reported as pressed here, while Unity also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static DeviceOrientation deviceOrientation { get; internal set; } = DeviceOrientation.Portrait;

        internal static KeyCode released;
        public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && key == released; }
    }

    /// <summary>What Unity itself does for the game: its scenes, frames, input and pauses.</summary>
    public static class Host
    {
        public static void AddScene(string name, Action build) { World.scenes[name] = build; }
        public static void LoadScene(string name) { World.LoadScene(name); }
        public static void Frame() { World.Frame(); }
        public static IEnumerable<GameObject> Objects { get { return World.objects; } }

        /// <summary>down: pressed this frame; held: pressed now; up: released this frame.</summary>
        public static void Mouse(Vector3 position, bool down, bool held, bool up)
        {
            Input.mousePosition = position;
            Input.down = down;
            Input.held = held;
            Input.up = up;
        }

        public static void Touches(params Touch[] touches) { Input.touches = touches; }
        /// <summary>The key released this frame, or KeyCode.None.</summary>
        public static void KeyUp(KeyCode key) { Input.released = key; }
        public static void Orientation(DeviceOrientation orientation) { Input.deviceOrientation = orientation; }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in World.components.OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled && b.gameObject.activeInHierarchy).ToList())
                World.Message(b, "OnApplicationPause", paused);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Loaded(string name)
        {
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(new Scene { name = name }, LoadSceneMode.Single); }
                catch (Exception e) { World.Report(e); }
            }
        }
    }
}
