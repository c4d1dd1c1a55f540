// Stands in for Unity's built-in components that have no renderer, sound or physics here (Camera, Renderer, Collider,
// Animation, Animator, AudioSource, ParticleSystem, MeshFilter, uGUI Scrollbar): they keep their state and do nothing else.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.s_Objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        public float aspect { get { return pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } }
        public float pixelWidth { get { return (targetTexture != null ? targetTexture.width : Screen.width) * rect.width; } }
        public float pixelHeight { get { return (targetTexture != null ? targetTexture.height : Screen.height) * rect.height; } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
        public void Render() { }

        // Camera space ignores the transform's scale, as Unity's view matrix does.
        Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        float HalfHeight(float z) { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 l = ToLocal(world);
            float hh = HalfHeight(l.z);
            if (hh == 0) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(l.x / (2 * hh * aspect) + 0.5f, l.y / (2 * hh) + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeight(v.z);
            Vector3 l = new Vector3((v.x - 0.5f) * 2 * hh * aspect, (v.y - 0.5f) * 2 * hh, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(pixelRect.x + v.x * pixelWidth, pixelRect.y + v.y * pixelHeight, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3((s.x - pixelRect.x) / pixelWidth, (s.y - pixelRect.y) / pixelHeight, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 v = ScreenToViewportPoint(s);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            if (orthographic) return new Ray(near, transform.forward);
            // The perspective ray starts at the camera position, while Unity's starts on the near
            // clip plane; the direction is the same.
            return new Ray(transform.position, near - transform.position);
        }
    }

    public class AudioListener : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] m_SharedMaterials = new Material[0];
        [NonSerialized] Material[] m_Instances;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool castShadows, receiveShadows, useLightProbes;
        internal Bounds m_Bounds;

        /// <summary>
        /// Bounds here are centred on the transform position with a stored size, ignoring rotation
        /// and scale, unlike Unity, which gives the world-space box of the rendered mesh.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, m_Bounds.size); } }
        public Material sharedMaterial
        {
            get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])m_SharedMaterials.Clone(); }
            set { m_SharedMaterials = value ?? new Material[0]; m_Instances = null; }
        }
        // Like Unity, the first read makes per-renderer copies of the shared materials.
        public Material[] materials
        {
            get
            {
                if (m_Instances == null)
                {
                    m_Instances = new Material[m_SharedMaterials.Length];
                    for (int i = 0; i < m_Instances.Length; i++)
                        m_Instances[i] = m_SharedMaterials[i] != null ? Instantiate(m_SharedMaterials[i]) : null;
                    m_SharedMaterials = (Material[])m_Instances.Clone();
                }
                return (Material[])m_Instances.Clone();
            }
            set { sharedMaterials = value; }
        }
        public Material material
        {
            get
            {
                if (m_SharedMaterials.Length == 0) m_SharedMaterials = new[] { new Material((Shader)null) };
                return materials[0];
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Mesh sharedMesh;
        public bool updateWhenOffscreen;
        public override Bounds bounds { get { return new Bounds(transform.position, sharedMesh != null ? sharedMesh.bounds.size : m_Bounds.size); } }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// The getter hands back the shared mesh itself, unlike Unity, whose MeshFilter.mesh makes
        /// and keeps a per-filter copy on first read.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2f, radius = 0.5f;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f, time, weight;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
    }

    // Legacy animation: remembers the clip and states, plays nothing.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        [NonSerialized] Dictionary<string, AnimationState> m_States;
        [NonSerialized] AnimationState m_Playing;

        public AnimationState this[string name]
        {
            get
            {
                if (m_States == null) m_States = new Dictionary<string, AnimationState>();
                AnimationState s;
                if (!m_States.TryGetValue(name, out s))
                {
                    AnimationClip c = clip != null && clip.name == name ? clip : null;
                    m_States[name] = s = new AnimationState { name = name, clip = c, wrapMode = wrapMode };
                }
                return s;
            }
        }
        /// <summary>
        /// Stays true until Stop, since no time passes for states here, unlike Unity, where a clip
        /// that does not loop stops playing when it ends.
        /// </summary>
        public bool isPlaying { get { return m_Playing != null; } }
        public bool IsPlaying(string name) { return m_Playing != null && m_Playing.name == name; }
        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>
        /// Returns true and makes a state with no clip even for a name that has none, unlike Unity,
        /// which returns false when the animation can't be played.
        /// </summary>
        public bool Play(string name) { m_Playing = this[name]; m_Playing.enabled = true; return true; }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { if (m_Playing != null) { m_Playing.enabled = false; m_Playing.time = 0; } m_Playing = null; }
        public void Rewind() { if (m_States != null) foreach (AnimationState s in m_States.Values) s.time = 0; }
        public void Sample() { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;
        public float normalizedTime { get { return m_NormalizedTime; } }
        /// <summary>
        /// Always 1, unlike Unity, which gives the state's length in seconds.
        /// </summary>
        public float length { get { return 1f; } }
        public bool IsName(string name) { return m_Name == name || (m_Name != null && (m_Name.EndsWith("." + name) || m_Name == "#" + Animator.StringToHash(name))); }
    }

    // Keeps the current state per layer; with no clips here a state counts one second of game time
    // (times speed) per normalized unit, so scripts that wait for a state to end go on.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public float playbackTime;
        [NonSerialized] float m_RecorderStart = -1, m_RecorderStop = -1;
        [NonSerialized] readonly Dictionary<int, KeyValuePair<string, float>> m_Layers = new Dictionary<int, KeyValuePair<string, float>>();
        [NonSerialized] float m_Extra;

        float Now { get { return Time.time + m_Extra; } }
        public void Play(string stateName) { Play(stateName, 0, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            m_Layers[layer] = new KeyValuePair<string, float>(stateName, Now - (float.IsInfinity(normalizedTime) ? 0 : normalizedTime) / Math.Max(speed, 1e-6f));
        }
        public void Play(int stateNameHash, int layer, float normalizedTime) { Play("#" + stateNameHash, layer, normalizedTime); }
        public static int StringToHash(string name)
        {
            uint h = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                h ^= b;
                for (int i = 0; i < 8; i++) h = (h >> 1) ^ (0xEDB88320 & (uint)-(int)(h & 1));
            }
            return (int)~h;
        }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, 0, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            KeyValuePair<string, float> s;
            if (!m_Layers.TryGetValue(layer, out s))
            {
                // A layer never played runs the controller's default state (timed from this first look).
                if (runtimeAnimatorController == null) return new AnimatorStateInfo();
                Play("Default", layer, 0f);
                s = m_Layers[layer];
            }
            return new AnimatorStateInfo { m_Name = s.Key, m_NormalizedTime = (Now - s.Value) * speed };
        }
        /// <summary>
        /// Always false because crossfades switch at once here; in Unity it is true while a
        /// transition runs.
        /// </summary>
        public bool IsInTransition(int layer) { return false; }
        // The layers of the controller: with no controller there are none; here a controller has the layers played so far (at least one).
        public int layerCount { get { return runtimeAnimatorController == null ? 0 : Math.Max(1, m_Layers.Count); } }
        public void Update(float deltaTime) { m_Extra += deltaTime; }
        public void StartPlayback() { }
        public void StopPlayback() { }
        public void StartRecording(int frameCount) { m_RecorderStart = Now; m_RecorderStop = -1; }
        public void StopRecording() { m_RecorderStop = Now; }
        public float recorderStartTime { get { return m_RecorderStart; } }
        public float recorderStopTime { get { return m_RecorderStop; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f;
        [NonSerialized] bool m_Playing;
        public bool isPlaying { get { return m_Playing; } }
        /// <summary>
        /// isPlaying then stays true until Stop even for a clip that does not loop, unlike Unity,
        /// where it turns false when the clip ends.
        /// </summary>
        public void Play() { m_Playing = clip != null; }
        public void Stop() { m_Playing = false; }
    }

    public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

    public class ParticleSystem : Component
    {
        public bool loop = true, enableEmission = true;
        public ParticleSystemSimulationSpace simulationSpace;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_Time;
        public bool isPlaying { get { return m_Playing; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_Playing = true; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.m_Playing = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_Playing = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = false; }
        /// <summary>
        /// withChildren is ignored and only this system's time changes, unlike Unity, which also
        /// simulates child systems when it is true.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { m_Time = restart ? t : m_Time + t; }
        public void Simulate(float t) { Simulate(t, true, true); }
    }
}

namespace UnityEngine.UI
{
    public class Scrollbar : Behaviour
    {
        public float value, size;
    }
}
