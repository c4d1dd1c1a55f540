// Stands in for Unity's Object, GameObject, Component and Transform: names, active state, hierarchy, components, Instantiate/Destroy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal bool m_Destroyed;
        internal int m_Id = ++s_NextId;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public int GetInstanceID() { return m_Id; }
        public override int GetHashCode() { return m_Id; }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Unity's null: a destroyed object compares equal to null.
        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static Object Instantiate(Object original) { return EngineHost.Clone(original, null, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Transform parent) { return EngineHost.Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.m_Id = ++s_NextId; o.m_Destroyed = false; o.name = name + "(Clone)"; return o; }

        public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Live;        // in the scene (not a loaded prefab asset)
        internal bool m_DontDestroy;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool live)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (live) EngineHost.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool Running { get { return m_Live && !m_Destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = Running;
            m_ActiveSelf = value;
            bool now = Running;
            if (!was && now) EngineHost.Activate(this);
            else if (was && !now) EngineHost.Deactivate(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (m_Live) EngineHost.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { foreach (Component c in m_Components) if (!c.m_Destroyed && c is T) return (T)(object)c; return default(T); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); Collect(type, false, false, l); return l.ToArray(); }
        public T[] GetComponents<T>() { List<T> l = new List<T>(); Collect(false, false, l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); Collect(false, false, results); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
        public Component GetComponentInChildren(Type type) { Component[] a = GetComponentsInChildren(type, false); return a.Length > 0 ? a[0] : null; }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> l = new List<T>(); Collect(true, includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); Collect(true, includeInactive, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { List<Component> l = new List<Component>(); Collect(type, true, includeInactive, l); return l.ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> l = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy) t.gameObject.Collect(false, false, l);
            return l.ToArray();
        }

        void Collect<T>(bool deep, bool includeInactive, List<T> into)
        {
            if (deep && !includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components) if (!c.m_Destroyed && c is T) into.Add((T)(object)c);
            if (deep) foreach (Transform ch in m_Transform.m_Children) ch.gameObject.Collect(true, includeInactive, into);
        }
        void Collect(Type type, bool deep, bool includeInactive, List<Component> into)
        {
            if (deep && !includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) into.Add(c);
            if (deep) foreach (Transform ch in m_Transform.m_Children) ch.gameObject.Collect(type, true, includeInactive, into);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!EngineHost.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (GameObject go in EngineHost.Subtree(this, true)) any |= EngineHost.SendMessage(go, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent) any |= EngineHost.SendMessage(t.gameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // Unity 4 shortcut properties.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in EngineHost.s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy || go.name != parts[0]) continue;
                if (name.StartsWith("/") && go.transform.parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.s_Objects.FindAll(go => !go.m_Destroyed && go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
        public override string name { get { return m_GameObject != null ? m_GameObject.name : base.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents(results); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_GameObject.GetComponentsInChildren(includeInactive, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessageUpwards(methodName, value, options); }

        // Unity 4 shortcut properties.
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
            return m_Parent == null ? r : m_Parent.TransformPoint(r);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            Vector3 r = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(r.x, m_LocalScale.x), Div(r.y, m_LocalScale.y), Div(r.z, m_LocalScale.z));
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public void Translate(Vector3 v) { position += TransformDirection(v); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 euler, Space space = Space.Self)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (space == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space space) { Rotate(new Vector3(x, y, z), space); }
        public void Rotate(Vector3 axis, float angle, Space space = Space.Self)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (space == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
        }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public int GetChildCount() { return m_Children.Count; }
        public Transform GetChild(int index) { return m_Children[index]; }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent || m_Destroyed) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: cannot parent a transform to its own child"); return; }
            GameObject go = gameObject;
            bool was = go.Running;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    m_LocalScale = new Vector3(ps.x == 0 ? m_LocalScale.x : scale.x / ps.x, ps.y == 0 ? m_LocalScale.y : scale.y / ps.y, ps.z == 0 ? m_LocalScale.z : scale.z / ps.z);
                }
                else m_LocalScale = scale;
            }
            bool now = go.Running;
            if (!was && now) EngineHost.Activate(go);
            else if (was && !now) EngineHost.Deactivate(go);
        }

        // Finds by name or by a path "a/b/c" below this transform, including inactive children.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
    }

    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
