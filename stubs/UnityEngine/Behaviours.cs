// Stands in for Unity's Behaviour, MonoBehaviour, ScriptableObject, coroutines and yield instructions (WaitForSeconds, WaitForEndOfFrame, AsyncOperation, WWW).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; EnabledChanged(); }
        }
        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_Active; // m_Active: OnEnable called and OnDisable not yet

        internal override void EnabledChanged() { EngineHost.EnabledChanged(this); }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, EngineHost.NoArg); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = EngineHost.Call(this, methodName, value) as IEnumerator;
            if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return EngineHost.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, c => c.m_Root == routine); }
        public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineHost.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvokes(this, methodName); }
        public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is called on the new instance here, unlike Unity, which sends both
        /// when it creates a ScriptableObject.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_YieldFrame;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done = true;
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Progress is only 0 or 1 in this stub, while Unity reports values in between as a load
        /// proceeds.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    // Reads file:// URLs and plain paths; any other scheme ends with an error.
    public sealed class WWW : IDisposable
    {
        readonly string m_Url;
        byte[] m_Bytes;
        string m_Error;

        public WWW(string url)
        {
            m_Url = url;
            string path = url ?? "";
            if (path.StartsWith("file://")) path = path.Substring(7);
            if (path.Contains("://")) { m_Error = "unsupported URL (only local files here): " + url; return; }
            try { m_Bytes = File.ReadAllBytes(path); }
            catch (Exception e) { m_Error = "Couldn't open file " + path + ": " + e.Message; }
        }
        public string url { get { return m_Url; } }
        /// <summary>
        /// The file is read whole in the constructor, so isDone is true at once, unlike Unity,
        /// where it stays false until the download ends.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return m_Error; } }
        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
        public string text
        {
            get
            {
                if (m_Bytes == null) return "";
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public AssetBundle assetBundle { get { return m_Error == null ? AssetBundle.LoadFromFile(m_Url.StartsWith("file://") ? m_Url.Substring(7) : m_Url) : null; } }
        public void Dispose() { }
    }
}
