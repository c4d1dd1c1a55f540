// The start of the game: does Unity's part as host. Points the engine stand-in at Assets/ and config/, registers the
// platform SDK stand-in, loads the scene GameStart (or a developer scene: --scene NAME), runs the frames by real time
// and reads one command a line from standard input (console or piped file): show | click PATH | type PATH TEXT |
// wait SECONDS | quit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    static readonly Queue<string> s_Lines = new Queue<string>();
    static bool s_InputEnded;
    static TextWriter s_Out;

    public static int Main(string[] args)
    {
        string root = null, data = null, scene = null;
        bool quiet = false;
        double speed = 1;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--root" && i + 1 < args.Length) root = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--quiet") quiet = true;
            else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
            else if (args[i] == "--speed" && i + 1 < args.Length) speed = double.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
        }
        root = root ?? FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
        if (root == null)
        {
            Console.Error.WriteLine("no project root (a folder holding Assets/ and config/); pass --root DIR");
            return 1;
        }
        s_Out = Console.Out;
        if (quiet)
        {
            Console.SetOut(new ErrorsOnly(s_Out));
        }

        EngineHost.PersistentDataPath = data != null ? Path.GetFullPath(data) : null;
        EngineHost.Init(root);
        PlatformSdk.SdkManager.Register();
        // The project's layer table (Unity's project settings): the game names its layers in EGameLayer.
        foreach (EGameLayer layer in Enum.GetValues(typeof(EGameLayer))) EngineHost.SetLayerName((int)layer, layer.ToString());
        EngineHost.RegisterScene("GameStart", () => new GameObject("GameStartController").AddComponent<GameStartController>());
        // The developer scenes (--scene NAME, instead of GameStart): the objects each dev tool's code expects.
        EngineHost.RegisterScene("ArtMain", () => { Load("MotionDB"); Load("DevScenes/ArtMain"); });
        EngineHost.RegisterScene("ClothTest", () => Load("DevScenes/ClothTest"));
        EngineHost.RegisterScene("CustomFace", () => Load("DevScenes/CustomFace"));
        EngineHost.RegisterScene("NewCustomFace", () => Load("DevScenes/NewCustomFace"));
        EngineHost.RegisterScene("ScenarioDebugStart", () => ScenarioDebug("Scenarios/Map/1_1"));
        EngineHost.LoadScene(scene ?? "GameStart");

        Thread reader = new Thread(ReadInput);
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        // Game time runs `speed` times as fast as the clock (--speed N, for tests); a frame is ~1/30 s of game time and at
        // most 0.1 s, so on a busy machine the game runs slower rather than in fewer frames a `wait`.
        double last = 0, game = 0, waitUntil = 0;
        while (!EngineHost.QuitRequested)
        {
            Thread.Sleep(Math.Max(1, (int)(33 / speed)));
            double now = clock.Elapsed.TotalSeconds;
            double step = Math.Min((now - last) * speed, 0.1);
            EngineHost.Step((float)step);
            game += step;
            last = now;
            while (game >= waitUntil && !EngineHost.QuitRequested)
            {
                string line;
                lock (s_Lines)
                {
                    if (s_Lines.Count == 0)
                    {
                        if (s_InputEnded) Environment.Exit(0);
                        break;
                    }
                    line = s_Lines.Dequeue();
                }
                double wait = Run(line.Trim());
                if (wait < 0) Environment.Exit(0);
                waitUntil = game + wait;
            }
        }
        Environment.Exit(0);
        return 0;
    }

    static GameObject Load(string prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/" + prefab));
        go.name = Path.GetFileName(prefab);
        return go;
    }

    /// <summary>The game's main controller and the scenario UI "UI_Scenario" in debug mode playing the script given, started by ScenarioDebugStartCtrl.</summary>
    static void ScenarioDebug(string script)
    {
        Load("GameMainController");
        ScenarioController ui = Load("Scenes/Scenario").GetComponent<ScenarioController>();
        ui.name = "UI_Scenario";
        ui.IsDebugMode = true;
        ui.testScenarioDB = ScenarioUtils.GenScenerioDb(Resources.Load<TextAsset>(script).text, true);
        new GameObject("ScenarioDebugStart").AddComponent<ScenarioDebugStartCtrl>();
    }

    static void ReadInput()
    {
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            lock (s_Lines) s_Lines.Enqueue(line);
        }
        lock (s_Lines) s_InputEnded = true;
    }

    /// <summary>Runs one command; answers the seconds to wait before the next one, or -1 to quit.</summary>
    static double Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return 0;
        string[] parts = line.Split(new[] { ' ' }, 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "quit":
                return -1;
            case "wait":
                double seconds;
                if (double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) return seconds;
                Say("wait needs seconds: " + line);
                return 0;
            case "show":
                Show();
                return 0;
            case "click":
                GameObject target = Find(rest);
                // As UICamera's ray does, a click lands on the nearest object with a collider (a button's label hits the button).
                for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
                {
                    if (t.GetComponent<Collider>() != null)
                    {
                        target = t.gameObject;
                        break;
                    }
                }
                Vector3 screen;
                if (target != null && Viewer(target, out screen) != null) EngineHost.Tap(screen);
                else if (target != null && !UICamera.SimulateClick(target)) Say("click not taken: " + rest);
                return 0;
            case "type":
                int space = rest.IndexOf(' ');
                string path = space < 0 ? rest : rest.Substring(0, space);
                GameObject input = Find(path);
                if (input != null && !UICamera.SimulateSubmit(input, space < 0 ? "" : rest.Substring(space + 1))) Say("no input at " + path);
                return 0;
            default:
                Say("unknown command: " + line + " (show | click PATH | type PATH TEXT | wait SECONDS | quit)");
                return 0;
        }
    }

    /// <summary>
    /// A 3D object (a collider with renderers at or below it, drawn by a perspective camera that is not a UI camera): the
    /// camera in front and where the collider shows on screen; a click on it is a finger's tap there.
    /// </summary>
    static Camera Viewer(GameObject go, out Vector3 screen)
    {
        screen = Vector3.zero;
        Collider col = go.GetComponent<Collider>();
        int mask = 0;
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>()) mask |= 1 << r.gameObject.layer;
        if (col == null || mask == 0) return null;
        BoxCollider box = col as BoxCollider;
        Vector3 center = box != null ? go.transform.TransformPoint(box.center) : go.transform.position;
        Camera best = null;
        foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
        {
            if (!c.enabled || !c.gameObject.activeInHierarchy || c.orthographic || c.GetComponent<UICamera>() != null || (c.cullingMask & mask) == 0) continue;
            Vector3 v = c.WorldToViewportPoint(center);
            if (v.z < c.nearClipPlane || v.x < 0 || v.x > 1 || v.y < 0 || v.y > 1 || (best != null && c.depth <= best.depth)) continue;
            best = c;
            screen = c.ViewportToScreenPoint(v);
        }
        return best;
    }

    static void Show()
    {
        StringBuilder sb = new StringBuilder("--- screen\n");
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (!go.activeInHierarchy) continue;
            string text = NGUIDebugText.Describe(go);
            if (Clickable(go) && !text.Contains("button")) text = text.Length > 0 ? text + ", button" : "button";
            if (text.Length > 0) sb.Append(PathOf(go)).Append(": ").Append(text).Append('\n');
        }
        Say(sb.Append("---").ToString());
    }

    static bool Clickable(GameObject go)
    {
        return go.GetComponent<Collider>() != null || go.GetComponent<UIButton>() != null || go.GetComponent<UIEventListener>() != null;
    }

    /// <summary>The active object at this path from a root object, else the only one whose path ends with it;
    /// PATH#N takes the N-th active object at or ending with that path, in the order `show` prints (list items share a name).</summary>
    static GameObject Find(string path)
    {
        int nth = 0;
        int hash = path.LastIndexOf('#');
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
        List<GameObject> tail = new List<GameObject>();
        List<GameObject> all = new List<GameObject>();
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (!go.activeInHierarchy) continue;
            string p = PathOf(go);
            if (p == path && nth == 0) return go;
            if (p == path || p.EndsWith("/" + path)) all.Add(go);
            if (p.EndsWith("/" + path)) tail.Add(go);
        }
        if (nth > 0)
        {
            if (nth <= all.Count) return all[nth - 1];
            Say("no object " + path + "#" + nth + " (" + all.Count + " found)");
            return null;
        }
        if (tail.Count == 1) return tail[0];
        Say(tail.Count == 0 ? "no such object: " + path : "more than one object ends with " + path + ": " + PathOf(tail[0]) + ", " + PathOf(tail[1]));
        return null;
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    static string FindRoot(string start)
    {
        for (string dir = Path.GetFullPath(start); dir != null; dir = Path.GetDirectoryName(dir))
        {
            if (Directory.Exists(Path.Combine(dir, "Assets")) && Directory.Exists(Path.Combine(dir, "config"))) return dir;
        }
        return null;
    }

    static void Say(string text)
    {
        lock (s_Out) s_Out.WriteLine(text);
    }

    /// <summary>--quiet: of the engine's and game's log lines only the errors reach the console.</summary>
    class ErrorsOnly : TextWriter
    {
        readonly TextWriter m_Out;
        public ErrorsOnly(TextWriter output) { m_Out = output; }
        public override Encoding Encoding { get { return m_Out.Encoding; } }
        public override void Write(char value) { }
        public override void Write(string value) { }
        public override void WriteLine(string value)
        {
            if (value != null && value.StartsWith("[Error]")) lock (m_Out) m_Out.WriteLine(value);
        }
    }
}
