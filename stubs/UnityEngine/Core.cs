// Stand-in for the engine's static services: Time, Input, Screen, Cursor, Application, SceneManager,
// Debug, PlayerPrefs (kept in a file under persistentDataPath), RenderSettings, Resources and the
// attributes the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float realSeconds)
        {
            frameCount++;
            frameDelta = realSeconds * timeScale;
            time += frameDelta;
        }
        internal static void ResetClock()
        {
            frameDelta = 0; time = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixedStep = false;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    }

    /// <summary>Keys, mouse buttons, axes and the mouse position are set by EngineHost.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttons = new HashSet<int>(), lastButtons = new HashSet<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button) && !lastButtons.Contains(button);
        public static bool GetMouseButtonUp(int button) => !buttons.Contains(button) && lastButtons.Contains(button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        internal static void EndFrame()
        {
            lastKeys.Clear(); lastKeys.UnionWith(keys);
            lastButtons.Clear(); lastButtons.UnionWith(buttons);
        }
        internal static void ResetState()
        {
            keys.Clear(); lastKeys.Clear(); buttons.Clear(); lastButtons.Clear(); axes.Clear(); mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public class AsyncOperation { }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isPlaying => true;
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string loadedLevelName => EngineHost.activeScene;
        public static void LoadLevel(string name) => EngineHost.RequestScene(name);
        public static void LoadLevel(int index) => EngineHost.RequestScene(index);
        /// <summary>
        /// The AsyncOperation returned here carries no progress or completion state, unlike
        /// Unity's, which reports both.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) { EngineHost.RequestScene(name); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) { EngineHost.RequestScene(index); return new AsyncOperation(); }
        public static void Quit() { Debug.Log("Application.Quit"); EngineHost.QuitRequested = true; }
        /// <summary>No browser: the address is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log(message?.ToString() ?? "Null", false);
        public static void LogWarning(object message) => EngineHost.Log(message?.ToString() ?? "Null", false);
        public static void LogError(object message) => EngineHost.Log(message?.ToString() ?? "Null", true);
        /// <summary>
        /// These do nothing in this stub; Unity draws the lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
    }

    /// <summary>Preferences by key, kept in PlayerPrefs.txt under Application.persistentDataPath so
    /// that they last from one run to the next. A missing key reads 0, 0 or "".</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!System.IO.File.Exists(File)) return values;
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]);
                    if (p[0] == "i") values[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
                    else if (p[0] == "f") values[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
                    else values[key] = Unescape(p[2]);
                }
                return values;
            }
        }

        static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : pair.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : Escape((string)pair.Value);
                sb.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(value).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, sb.ToString());
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        /// <summary>
        /// Each Set rewrites the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit writes them.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static IEnumerable<KeyValuePair<string, object>> All => Values;
        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
            if (System.IO.File.Exists(File)) System.IO.File.Delete(File);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Reads files from the Resources folder beside the game's build output.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only TextAsset loads in this stub; any other type gives null, while Unity loads
            // textures, prefabs, sprites and other assets as well.
            if (typeof(T) != typeof(TextAsset)) return null;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in new[] { ".txt", ".json", ".csv", ".xml", "" })
            {
                string file = Path.Combine(dir, path + ext);
                if (System.IO.File.Exists(file)) return new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = EngineHost.activeScene };
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestScene(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) { EngineHost.RequestScene(sceneName); return new AsyncOperation(); }
    }
}
