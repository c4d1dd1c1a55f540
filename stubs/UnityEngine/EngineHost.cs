// Stands in for Unity's player loop. EngineHost is not a Unity name: it is the host API through which the Player
// and the tests set the engine up, load scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static string s_PendingScene;
        static AsyncOperation s_PendingSceneOp;
        internal static readonly List<AsyncOperation> s_PendingLoads = new List<AsyncOperation>();
        internal static int s_Frame;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }

        /// <summary>Set before Init to keep PlayerPrefs and saved files elsewhere (tests use a temp folder).</summary>
        public static string PersistentDataPath;
        public static string ProjectRoot { get; private set; }
        /// <summary>True once the game called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void Init(string projectRoot)
        {
            ProjectRoot = Path.GetFullPath(projectRoot);
            Application.dataPath = Path.Combine(ProjectRoot, "Assets").Replace('\\', '/');
            Application.streamingAssetsPath = Application.dataPath + "/StreamingAssets";
            Application.persistentDataPath = (PersistentDataPath ?? Path.Combine(ProjectRoot, "Player", "data")).Replace('\\', '/');
            Directory.CreateDirectory(Application.persistentDataPath);
            Resources.s_Root = Application.dataPath + "/Resources";
            Resources.s_Cache.Clear();
            PlayerPrefs.Reload();
            QuitRequested = false;
        }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void LoadScene(string name) { DoLoadScene(name); }
        internal static AsyncOperation RequestScene(string name)
        {
            s_PendingScene = name;
            s_PendingSceneOp = new AsyncOperation { m_Done = false };
            return s_PendingSceneOp;
        }
        static void DoLoadScene(string name)
        {
            Action build;
            s_Scenes.TryGetValue(name, out build); // a name nobody registered loads an empty level
            foreach (GameObject go in RootObjects) if (!go.m_DontDestroy) DestroyNow(go);
            s_PendingDestroy.RemoveAll(p => p.Key == null);
            Application.loadedLevelName = name;
            Application.loadedLevel = build == null ? -1 : new List<string>(s_Scenes.Keys).IndexOf(name);
            if (build != null)
                try { build(); } catch (Exception e) { Debug.LogException(e); }
        }

        public static GameObject[] AllObjects { get { return s_Objects.FindAll(g => !g.m_Destroyed).ToArray(); } }
        public static GameObject[] RootObjects { get { return s_Objects.FindAll(g => !g.m_Destroyed && g.transform.parent == null).ToArray(); } }

        /// <summary>Presses a key for the next frame (GetKeyDown/GetKey true), releasing it the frame after (GetKeyUp).</summary>
        public static void PressKey(KeyCode key) { Input.s_Queued.Add(key); }
        /// <summary>A one-finger tap at a screen point: Input.touchCount 1 with TouchPhase.Began next frame, Ended the frame after.</summary>
        public static void Tap(Vector2 screenPoint) { Input.s_Taps.Add(screenPoint); }
        /// <summary>Names a layer as the project's layer table does (LayerMask.NameToLayer/LayerToName).</summary>
        public static void SetLayerName(int layer, string name) { LayerMask.SetName(layer, name); }
        /// <summary>What Input.mousePosition answers.</summary>
        public static Vector3 MousePosition { get { return Input.s_MousePosition; } set { Input.s_MousePosition = value; } }

        public static void Reset()
        {
            foreach (GameObject go in RootObjects) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_PendingScene = null;
            Resources.s_Cache.Clear();
            Input.s_Queued.Clear();
            s_PendingLoads.Clear();
            Input.s_Touches.Clear();
            Input.s_Taps.Clear();
            Input.s_Down.Clear();
            Input.s_Up.Clear();
            AndroidJavaHost.ClearMessages();
            Time.s_Time = Time.s_UnscaledTime = Time.s_Realtime = Time.s_DeltaTime = Time.s_UnscaledDeltaTime = 0;
            Time.timeScale = 1;
            Application.loadedLevelName = "";
            QuitRequested = false;
        }

        // ---- frames ----

        /// <summary>Runs exactly one frame of deltaSeconds (real seconds; game time is scaled by Time.timeScale).</summary>
        public static void Step(float deltaSeconds)
        {
            s_Frame++;
            Time.s_UnscaledDeltaTime = deltaSeconds;
            Time.s_UnscaledTime += deltaSeconds;
            Time.s_Realtime += deltaSeconds;
            Time.s_DeltaTime = deltaSeconds * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;
            Input.NextFrame();
            AndroidJavaHost.DeliverMessages();

            RunStarts();
            // FixedUpdate runs exactly once per stepped frame with that frame's deltaTime, unlike
            // Unity, which runs it zero or more times per frame on its fixed timestep.
            ForEachActive("FixedUpdate");
            ForEachActive("Update");
            RunCoroutines(false);
            ForEachActive("LateUpdate");
            RunCoroutines(true);
            RunInvokes();
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                KeyValuePair<Object, float> p = s_PendingDestroy[i];
                if (p.Value > Time.s_Time) continue;
                s_PendingDestroy.RemoveAt(i--);
                DestroyNow(p.Key);
            }
            // A requested scene is built at the end of the frame that asked for it and its
            // operation is done at once, while Unity's asynchronous scene loads run over later
            // frames.
            if (s_PendingScene != null)
            {
                string name = s_PendingScene;
                AsyncOperation op = s_PendingSceneOp;
                s_PendingScene = null;
                DoLoadScene(name);
                op.m_Done = true;
            }
            // Every load queued during the frame reports done at its end, while Unity's
            // asynchronous loads take as long as the load needs.
            foreach (AsyncOperation load in s_PendingLoads) load.m_Done = true;
            s_PendingLoads.Clear();
        }

        /// <summary>Runs frames of a fixed step until that much time has passed.</summary>
        public static void RunFor(float seconds, float step = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-6f && !QuitRequested; t += step) Step(step);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_Active || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    any = true;
                    IEnumerator routine = Call(mb, "Start") as IEnumerator;
                    if (routine != null && !mb.m_Destroyed) StartCoroutine(mb, routine, null);
                }
            }
        }

        static void ForEachActive(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.m_Active && !mb.m_Destroyed) Call(mb, message);
        }

        // ---- lifecycle ----

        internal static void Register(GameObject go) { go.m_Live = true; s_Objects.Add(go); }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            s_Behaviours.Add(mb);
            if (c.gameObject.Running) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Active && !mb.m_Destroyed && mb.gameObject.Running)
            {
                mb.m_Active = true;
                Call(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.m_Active) return;
            mb.m_Active = false;
            Call(mb, "OnDisable");
        }

        // Objects under root (root itself always; children only while active themselves).
        internal static List<GameObject> Subtree(GameObject root, bool activeOnly)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root, activeOnly, list);
            return list;
        }
        static void AddSubtree(GameObject go, bool activeOnly, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transform.m_Children.ToArray())
                if (!activeOnly || c.gameObject.m_ActiveSelf) AddSubtree(c.gameObject, activeOnly, list);
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Subtree(root, true))
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!go.Running) break;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed) Wake(mb);
                }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Subtree(root, true))
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    Sleep(mb);
                    StopCoroutines(mb, co => true);
                }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.gameObject == null || !mb.gameObject.Running) return;
            if (mb.m_Enabled) Wake(mb);
            else Sleep(mb);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            foreach (KeyValuePair<Object, float> p in s_PendingDestroy) if (ReferenceEquals(p.Key, obj)) return;
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> all = Subtree(go, false);
                if (go.Running) Deactivate(go);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
                    }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                    foreach (Component c in g.m_Components) Forget(c);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    Sleep(mb);
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                }
                if (comp.gameObject != null) comp.gameObject.m_Components.Remove(comp);
                Forget(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            mb.m_Active = false;
            s_Behaviours.Remove(mb);
            StopCoroutines(mb, co => true);
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.gameObject == null || !owner.gameObject.Running)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (ReferenceEquals(co.m_Owner, owner) && which(co)) { co.m_Done = true; s_Coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                co.m_YieldFrame = s_Frame;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) co.m_ResumeAt = Time.s_Time + w.m_Seconds;
                return;
            }
        }

        // A coroutine waiting on the one that ended goes on at once, as in Unity.
        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
            foreach (Coroutine w in s_Coroutines.ToArray())
                if (w.m_Wait == co && !w.m_Done) Advance(w);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.m_YieldFrame >= s_Frame) return false;
            if (w is WaitForSeconds) return Time.s_Time >= co.m_ResumeAt;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && Ready(co, endOfFrame)) Advance(co);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.s_Time + time, repeat = repeat });
        }
        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.at > Time.s_Time || !s_Invokes.Contains(e)) continue;
                if (e.repeat > 0) e.at += e.repeat;
                else s_Invokes.Remove(e);
                if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (FindMethod(e.owner.GetType(), e.method, NoArg) == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, e.method);
            }
        }

        // ---- messages by name ----

        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        // A method of that name on the type or its bases (any visibility), taking no argument or one that accepts value.
        internal static readonly object NoArg = new object(); // as value: only a method without parameters
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            string key = type.FullName + "|" + name + "|" + (value == NoArg ? "-" : value == null ? "" : value.GetType().FullName);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null && t.Assembly != s_EngineAssembly; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && found == null) found = m;
                    else if (value == NoArg) continue;
                    else if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) { found = m; break; }
                    else if (ps.Length == 1 && value == null && !ps[0].ParameterType.IsValueType && found == null) found = m;
                }
            }
            s_Methods[key] = found;
            return found;
        }

        // Calls a message on the behaviour; exceptions are logged and swallowed, as Unity does.
        internal static object Call(MonoBehaviour mb, string name) { return Call(mb, name, NoArg); }
        internal static object Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool any = false;
            if (!go.activeInHierarchy) return false; // Unity sends no messages to inactive objects
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed || FindMethod(mb.GetType(), name, value) == null) continue;
                any = true;
                Call(mb, name, value);
            }
            return any;
        }

        internal static void ApplicationQuit()
        {
            QuitRequested = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed) Call(mb, "OnApplicationQuit");
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (src == null) return original.CloneAsset();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> comps = new List<Component>();
            GameObject copy = CloneTree(src, map, comps);
            copy.name = src.name + "(Clone)";
            foreach (Component c in comps) Serializer.CopyFields(c, (Component)map[c], map);
            if (parent != null) { copy.transform.m_Parent = parent; parent.m_Children.Add(copy.transform); }
            if (setPose) { copy.transform.position = pos; copy.transform.rotation = rot; }
            foreach (GameObject g in Subtree(copy, false))
            {
                Register(g);
                foreach (Component c in g.m_Components) if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
            }
            if (copy.Running) Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> comps)
        {
            GameObject go = new GameObject(src.name, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            Transform t = go.transform, st = src.transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                go.m_Components.Add(n);
                map[c] = n;
                comps.Add(c);
            }
            foreach (Transform ch in st.m_Children)
            {
                GameObject cg = CloneTree(ch.gameObject, map, comps);
                cg.transform.m_Parent = t;
                t.m_Children.Add(cg.transform);
            }
            return go;
        }
    }
}
