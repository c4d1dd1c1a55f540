// Stands in for Unity's AndroidJavaObject/AndroidJavaClass. There is no Java here: calls go to "Java classes" that C# code
// registers by class name through AndroidJavaHost (not a Unity name; the host side of this stand-in). A call to a class
// that nothing registered is logged and returns the default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One "Java object" (or the static side of a class): methods and fields by name.</summary>
    public interface IAndroidJavaObjectImpl
    {
        object Call(string method, object[] args);
        object Get(string field);
        void Set(string field, object value);
    }

    public static class AndroidJavaHost
    {
        class Entry { public IAndroidJavaObjectImpl statics; public Func<object[], IAndroidJavaObjectImpl> construct; }
        static readonly Dictionary<string, Entry> s_Classes = new Dictionary<string, Entry>();

        /// <summary>Registers a class: its static side (CallStatic/GetStatic/SetStatic) and how `new AndroidJavaObject(className, args)` makes an instance.</summary>
        public static void Register(string className, IAndroidJavaObjectImpl statics, Func<object[], IAndroidJavaObjectImpl> construct = null)
        {
            s_Classes[className] = new Entry { statics = statics, construct = construct };
        }
        /// <summary>Registers a class whose static methods are answered by staticCall(methodName, args); it has no static fields.</summary>
        public static void Register(string className, Func<string, object[], object> staticCall)
        {
            Register(className, new FuncImpl { call = staticCall }, null);
        }
        /// <summary>Registers how `new AndroidJavaObject(className, args)` makes an instance, keeping the class's static side.</summary>
        public static void RegisterObject(string className, Func<object[], IAndroidJavaObjectImpl> construct)
        {
            Entry e;
            if (s_Classes.TryGetValue(className, out e)) e.construct = construct;
            else s_Classes[className] = new Entry { construct = construct };
        }
        public static void Unregister(string className) { s_Classes.Remove(className); }
        public static void Clear() { s_Classes.Clear(); }

        static readonly List<string[]> s_Messages = new List<string[]>();
        /// <summary>What Java's UnityPlayer.UnitySendMessage does: from any thread, queues
        /// GameObject.Find(objectName).SendMessage(method, message) for the start of the next frame.</summary>
        public static void UnitySendMessage(string objectName, string method, string message)
        {
            lock (s_Messages) s_Messages.Add(new[] { objectName, method, message });
        }
        internal static void ClearMessages() { lock (s_Messages) s_Messages.Clear(); }
        internal static void DeliverMessages()
        {
            string[][] due;
            lock (s_Messages) { due = s_Messages.ToArray(); s_Messages.Clear(); }
            foreach (string[] m in due)
            {
                GameObject go = GameObject.Find(m[0]);
                if (go == null) Debug.LogWarning("UnitySendMessage: no object " + m[0] + " for " + m[1]);
                else go.SendMessage(m[1], m[2]);
            }
        }

        internal static IAndroidJavaObjectImpl Statics(string className) { Entry e; return s_Classes.TryGetValue(className, out e) ? e.statics : null; }
        internal static IAndroidJavaObjectImpl Construct(string className, object[] args)
        {
            Entry e;
            return s_Classes.TryGetValue(className, out e) && e.construct != null ? e.construct(args) : null;
        }

        class FuncImpl : IAndroidJavaObjectImpl
        {
            public Func<string, object[], object> call;
            public object Call(string method, object[] args) { return call(method, args); }
            public object Get(string field) { return null; }
            public void Set(string field, object value) { }
        }

        // Converts what a registered class answered to the type the caller asked for.
        internal static T To<T>(object v)
        {
            if (v == null) return default(T);
            if (v is T) return (T)v;
            if (typeof(T) == typeof(AndroidJavaObject) && v is IAndroidJavaObjectImpl)
                return (T)(object)new AndroidJavaObject((IAndroidJavaObjectImpl)v, v.GetType().Name);
            if (typeof(T) == typeof(string)) return (T)(object)v.ToString();
            return (T)System.Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal IAndroidJavaObjectImpl m_Impl;
        internal string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            m_Impl = AndroidJavaHost.Construct(className, args ?? new object[0]);
            if (m_Impl == null) Debug.Log("AndroidJavaObject: no class " + className + " here (new)");
        }
        internal AndroidJavaObject(IAndroidJavaObjectImpl impl, string className) { m_Impl = impl; m_ClassName = className; }

        protected object Dispatch(IAndroidJavaObjectImpl impl, string what, string name, object[] args)
        {
            if (impl == null)
            {
                Debug.Log("AndroidJava: " + m_ClassName + "." + name + " (" + what + ") not handled here");
                return null;
            }
            return impl.Call(name, args ?? new object[0]);
        }

        public void Call(string methodName, params object[] args) { Dispatch(m_Impl, "call", methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return AndroidJavaHost.To<T>(Dispatch(m_Impl, "call", methodName, args)); }
        public T Get<T>(string fieldName) { return m_Impl == null ? AndroidJavaHost.To<T>(Dispatch(null, "get", fieldName, null)) : AndroidJavaHost.To<T>(m_Impl.Get(fieldName)); }
        public void Set<T>(string fieldName, T value) { if (m_Impl == null) Dispatch(null, "set", fieldName, null); else m_Impl.Set(fieldName, value); }

        protected IAndroidJavaObjectImpl StaticSide { get { return AndroidJavaHost.Statics(m_ClassName); } }
        public void CallStatic(string methodName, params object[] args) { Dispatch(StaticSide, "static call", methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return AndroidJavaHost.To<T>(Dispatch(StaticSide, "static call", methodName, args)); }
        public T GetStatic<T>(string fieldName)
        {
            IAndroidJavaObjectImpl s = StaticSide;
            return s == null ? AndroidJavaHost.To<T>(Dispatch(null, "static get", fieldName, null)) : AndroidJavaHost.To<T>(s.Get(fieldName));
        }
        public void SetStatic<T>(string fieldName, T value)
        {
            IAndroidJavaObjectImpl s = StaticSide;
            if (s == null) Dispatch(null, "static set", fieldName, null); else s.Set(fieldName, value);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, className) { }
    }
}
