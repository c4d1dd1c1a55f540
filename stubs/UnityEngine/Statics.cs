// Stands in for Unity's static services: Time, Debug, Input, Screen, Application, PlayerPrefs, Physics, Gizmos, GUILayout, and the attributes and enums the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_DeltaTime, s_UnscaledTime, s_UnscaledDeltaTime, s_Realtime;
        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return s_Realtime; } }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();
        static void Write(string prefix, object message)
        {
            lock (s_Lock) Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogWarning(object message, Object context) { Write("[Warning] ", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogError(object message, Object context) { Write("[Error] ", message); }
        public static void LogException(Exception exception) { Write("[Error] ", exception); }
        public static void LogException(Exception exception, Object context) { Write("[Error] ", exception); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Nothing is pressed unless the host presses it (EngineHost.PressKey, EngineHost.MousePosition).
    public static class Input
    {
        internal static readonly List<KeyCode> s_Queued = new List<KeyCode>();
        internal static readonly List<KeyCode> s_Down = new List<KeyCode>();
        internal static readonly List<KeyCode> s_Up = new List<KeyCode>();
        internal static Vector3 s_MousePosition;

        internal static readonly List<Touch> s_Touches = new List<Touch>();
        internal static readonly List<Vector2> s_Taps = new List<Vector2>();

        internal static void NextFrame()
        {
            // A tap is one finger: Began for a frame, Ended the next, then lifted.
            s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < s_Touches.Count; i++) s_Touches[i] = new Touch { position = s_Touches[i].position, phase = TouchPhase.Ended };
            if (s_Touches.Count == 0 && s_Taps.Count > 0) { s_Touches.Add(new Touch { position = s_Taps[0], phase = TouchPhase.Began }); s_Taps.RemoveAt(0); }
            s_Up.Clear();
            s_Up.AddRange(s_Down);
            s_Down.Clear();
            s_Down.AddRange(s_Queued);
            s_Queued.Clear();
        }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        /// <summary>
        /// Reads the same one-frame list as GetKeyDown, so a key counts as held only in the frame
        /// after it was queued; Unity's GetKey stays true every frame while the key is down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 in this stub, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Application
    {
        public static string dataPath { get; internal set; }
        public static string persistentDataPath { get; internal set; }
        public static string streamingAssetsPath { get; internal set; }
        /// <summary>
        /// Always true in this stub; in Unity it is false in edit mode outside play.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get { return s_LoadedLevelName; } internal set { s_LoadedLevelName = value ?? ""; } }
        static string s_LoadedLevelName = "";
        public static int loadedLevel { get; internal set; }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestScene(name); }
        public static void Quit() { EngineHost.ApplicationQuit(); }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot: no screen here, " + filename + " not written"); }
    }

    // Kept in persistentDataPath/PlayerPrefs.txt, one "kind<TAB>key<TAB>value" a line.
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> s_Values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.txt"); } }

        internal static void Reload() { s_Values = null; }
        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, KeyValuePair<char, string>>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] p = line.Split(new[] { '\t' }, 3);
                        if (p.Length == 3 && p[0].Length == 1) s_Values[Unescape(p[1])] = new KeyValuePair<char, string>(p[0][0], Unescape(p[2]));
                    }
                return s_Values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Each Set rewrites the whole file at once in this stub, while Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        static void Set(string key, char kind, string value) { Values[key] = new KeyValuePair<char, string>(kind, value); Save(); }
        static string Get(string key, char kind)
        {
            KeyValuePair<char, string> v;
            return Values.TryGetValue(key, out v) && v.Key == kind ? v.Value : null;
        }

        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in Values)
                sb.Append(kv.Value.Key).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
    }

    // No physics scene here: rays hit the box colliders of active objects (other colliders are not hit).
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (GameObject go in EngineHost.AllObjects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    // The ray in the box's own space, against the box there (slab test).
                    Transform t = box.transform;
                    Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
                    Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
                    // near starts at 0, so a ray whose origin is inside a box hits it at distance
                    // 0; Unity's Physics.Raycast does not report colliders the ray starts inside.
                    float near = 0f, far = float.MaxValue;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        if (Math.Abs(d[i]) < 1e-6f) { if (o[i] < min[i] || o[i] > max[i]) far = -1f; continue; }
                        float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                        near = Math.Max(near, Math.Min(a, b));
                        far = Math.Min(far, Math.Max(a, b));
                    }
                    if (!box.enabled || near > far) continue;
                    Vector3 point = t.TransformPoint(o + d * near);
                    float dist = Vector3.Distance(ray.origin, point);
                    if (dist <= best) { best = dist; hitInfo = new RaycastHit { point = point, distance = dist, collider = box }; }
                }
            }
            return hitInfo.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, ~(1 << 2)); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.MaxValue, ~(1 << 2)); }
    }

    // Nothing is drawn here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Always false in this stub, so these buttons are never pressed; Unity returns true in the
        /// frame the button is clicked.
        /// </summary>
        public static bool Button(string text, params object[] options) { return false; }
        public static string TextArea(string text, params object[] options) { return text; }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}

namespace UnityEngine.Assertions
{
    // Stands in for Unity's assertion class; the scripts only import its namespace.
    public static class Assert { }
}
