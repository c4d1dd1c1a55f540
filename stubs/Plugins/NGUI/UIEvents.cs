// Stands in for NGUI 3's event side: EventDelegate, UIEventListener, UIButtonColor, UIButton, UIButtonScale, UIToggle, UIInput, UIForwardEvents, UICamera (with the host's click/submit entry points) and a state description for the host.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Events travel as Unity messages: UICamera's SimulateClick and SimulateSubmit press, select
/// (which sends OnSelect), click, or set and submit a UIInput, and the components here answer by
/// running their EventDelegate lists, most with their static current set while those run.
/// EventDelegate holds either a C# callback or a target and a method name found by reflection, and
/// its static Add, Remove and Execute helpers manage the lists. NGUIDebugText reads the resulting
/// state back as text.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;
        [NonSerialized] object mValue;
        [NonSerialized] bool mHasValue;

        public Parameter() { }
        public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object val) { mValue = val; mHasValue = true; }

        // A value given directly, else the named field or property of obj, else obj itself.
        public object value
        {
            get
            {
                if (mHasValue) return mValue;
                string name = this.field;
                if (obj == null || string.IsNullOrEmpty(name)) return obj;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo fi = obj.GetType().GetField(name, flags);
                if (fi != null) return fi.GetValue(obj);
                PropertyInfo pi = obj.GetType().GetProperty(name, flags);
                return pi != null ? pi.GetValue(obj, null) : null;
            }
            set { mValue = value; mHasValue = true; }
        }
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    public bool oneShot;
    [NonSerialized] Callback mCallback;
    [NonSerialized] MethodInfo mMethod;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } set { Set(value, mMethodName); } }
    public string methodName { get { return mMethodName; } set { Set(mTarget, value); } }
    public bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

    public Parameter[] parameters
    {
        get
        {
            MethodInfo m = Method();
            int count = m != null ? m.GetParameters().Length : 0;
            if (mParameters == null || mParameters.Length != count)
            {
                Parameter[] ps = new Parameter[count];
                for (int i = 0; i < count; ++i) ps[i] = mParameters != null && i < mParameters.Length ? mParameters[i] : new Parameter();
                mParameters = ps;
            }
            return mParameters;
        }
    }

    void Set(Callback call)
    {
        mCallback = call;
        mMethod = null;
        mParameters = null;
        MonoBehaviour mb = call != null ? call.Target as MonoBehaviour : null;
        mTarget = mb;
        mMethodName = mb != null ? call.Method.Name : null;
    }

    void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mMethod = null;
        mTarget = target;
        mMethodName = methodName;
    }

    MethodInfo Method()
    {
        if (mMethod != null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return mMethod;
        for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == mMethodName && !m.IsGenericMethodDefinition) { mMethod = m; break; }
        return mMethod;
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            if (mCallback.Target is Object && (Object)mCallback.Target == null) return false;
            mCallback();
            return true;
        }
        MethodInfo m = Method();
        if (m == null || mTarget == null) return false;
        Parameter[] ps = parameters;
        object[] args = null;
        if (ps.Length > 0)
        {
            args = new object[ps.Length];
            for (int i = 0; i < ps.Length; ++i) args[i] = ps[i].value;
        }
        try { m.Invoke(mTarget, args); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        Callback cb = obj as Callback;
        if (cb != null) return mCallback != null ? cb.Equals(mCallback) : (mTarget == cb.Target as MonoBehaviour && mMethodName == cb.Method.Name);
        EventDelegate other = obj as EventDelegate;
        if (other == null) return false;
        if (ReferenceEquals(this, other)) return true;
        if (mCallback != null || other.mCallback != null) return mCallback != null && mCallback.Equals(other.mCallback);
        return mTarget == other.mTarget && mMethodName == other.mMethodName;
    }

    public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

    public override string ToString()
    {
        if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
        return mCallback != null ? mCallback.Method.Name : "[delegate]";
    }

    // Runs the delegates the list holds when called, each only if still in the list by its turn
    // (a delegate may change the list; ones added meanwhile wait for the next call); one-shot ones are removed after.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null || list.Count == 0) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null || IndexOf(list, del) < 0) continue;
            del.Execute();
            if (del.oneShot)
            {
                int i = IndexOf(list, del);
                if (i >= 0) list.RemoveAt(i);
            }
        }
    }

    static int IndexOf(List<EventDelegate> list, EventDelegate del)
    {
        for (int i = 0; i < list.Count; ++i) if (ReferenceEquals(list[i], del)) return i;
        return -1;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { if (ev != null) Add(list, ev, ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
        return false;
    }
}

// Per-object event delegates, called from the messages UICamera sends.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public VectorDelegate onDrag;
    public VoidDelegate onDragOver;

    void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragOver() { if (onDragOver != null) onDragOver(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

// Tints the target widget by state.
public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    protected State mState = State.Normal;
    protected bool mInitDone;
    protected UIWidget mWidget;
    protected Color mDefaultColor = Color.white;

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    /// <summary>
    /// Colors change at once here and the instant flag is ignored, whereas NGUI's UIButtonColor
    /// fades them with a color tween over its duration; nothing in this stub ever moves a button
    /// into the Hover state.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        if (mState == state) return;
        mState = state;
        if (mWidget == null) return;
        switch (state)
        {
            case State.Hover: mWidget.color = hover; break;
            case State.Pressed: mWidget.color = pressed; break;
            case State.Disabled: mWidget.color = disabledColor; break;
            default: mWidget.color = mDefaultColor; break;
        }
    }
}

// A click runs onClick (when enabled); the sprite follows the state.
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    [SerializeField] protected string mNormalSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected UISprite mSprite;

    // Disabled through the collider when there is one, else through the component itself.
    public override bool isEnabled
    {
        // With no collider at all this stub counts the button as enabled and switches the
        // component itself, whereas NGUI's UIButton reports a button with no enabled Collider or
        // Collider2D as disabled.
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = tweenTarget.GetComponent<UISprite>();
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
    }

    public override void SetState(State state, bool instant)
    {
        State before = mState;
        base.SetState(state, instant);
        if (before == mState || mSprite == null) return;
        string sp = state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : mNormalSprite;
        if (!string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}

// Scales the target while pressed.
public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);

    Vector3 mScale;
    bool mStarted;

    /// <summary>
    /// The scale is set at once and the hover vector is never used, whereas NGUI's UIButtonScale
    /// tweens the scale over a duration and uses hover while the pointer is over the button.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (tweenTarget == null) tweenTarget = transform;
        if (!mStarted) { mStarted = true; mScale = tweenTarget.localScale; }
        tweenTarget.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
    }
}

// A check box or, with a group number, one of a set of radio buttons.
public class UIToggle : UIWidgetContainer
{
    static readonly List<UIToggle> mList = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable() { mList.Add(this); }
    void OnDisable() { mList.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    void OnClick()
    {
        if (!enabled) return;
        Collider col = GetComponent<Collider>();
        if (col == null || col.enabled) value = !value;
    }

    void Set(bool state)
    {
        if (!mStarted) { startsActive = state; return; }
        if (state && group != 0)
            foreach (UIToggle t in mList.ToArray())
                if (t != this && t.group == group && t.mIsActive) t.Set(false);
        if (mIsActive == state) return;
        mIsActive = state;
        // The check mark's alpha jumps straight to 0 or 1 here, whereas NGUI's UIToggle fades it
        // with a TweenAlpha unless an instant tween is asked for.
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        UIToggle prev = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = prev;
    }
}

// A text field: value shown in its label, onChange on every change, onSubmit on Submit.
public class UIInput : MonoBehaviour
{
    /// <summary>
    /// There is no keyboard input, caret, validation or default text here, only the value, onChange
    /// and Submit, whereas NGUI's UIInput edits its text from key input while it is selected.
    /// </summary>
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue ?? ""; }
        set
        {
            value = value ?? "";
            if (value == mValue) return;
            mValue = value;
            if (label != null) label.text = value;
            UIInput prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }

    public string text { get { return value; } set { this.value = value; } }

    public void Submit()
    {
        UIInput prev = current;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = prev;
    }
}

// Passes the chosen messages on to the target object.
public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;
    public bool onHover, onPress, onClick, onDoubleClick, onSelect, onDrag, onDrop, onSubmit, onScroll;

    void Forward(bool on, string message, object arg)
    {
        if (on && target != null) target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    void OnHover(bool isOver) { Forward(onHover, "OnHover", isOver); }
    void OnPress(bool pressed) { Forward(onPress, "OnPress", pressed); }
    void OnClick() { Forward(onClick, "OnClick", null); }
    void OnDoubleClick() { Forward(onDoubleClick, "OnDoubleClick", null); }
    void OnSelect(bool selected) { Forward(onSelect, "OnSelect", selected); }
    void OnDrag(Vector2 delta) { Forward(onDrag, "OnDrag", delta); }
    void OnDrop(GameObject go) { Forward(onDrop, "OnDrop", go); }
    void OnSubmit() { Forward(onSubmit, "OnSubmit", null); }
    void OnScroll(float delta) { Forward(onScroll, "OnScroll", delta); }
}

/// <summary>
/// This UICamera does no raycasting and polls no input, so objects get these messages only through
/// SimulateClick and SimulateSubmit, whereas NGUI's UICamera turns mouse, touch and key input into
/// the same messages every frame.
/// </summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public GameObject current;
        public GameObject pressed;
        public int clickCount;
    }

    static readonly List<UICamera> mCameras = new List<UICamera>();
    static GameObject mSelected;

    public static UICamera current;
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static GameObject hoveredObject;
    public static RaycastHit lastHit;

    public LayerMask eventReceiverMask = -1;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    // Selecting tells the old object OnSelect(false) and the new one OnSelect(true).
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Awake() { mCameras.Add(this); }

    // Outside an event, currentCamera is the last event camera that looked for events.
    void Update() { if (currentCamera == null) currentCamera = cachedCamera; }
    void OnDestroy() { mCameras.Remove(this); }

    // The camera whose events reach go: enabled, on an active object, with go's layer in its mask.
    // Null with no UICamera at all (the host then dispatches without one); false when every camera refuses go.
    static bool FindCamera(GameObject go, out UICamera cam)
    {
        cam = null;
        mCameras.RemoveAll(c => c == null);
        foreach (UICamera c in mCameras)
            if (c.enabled && c.gameObject.activeInHierarchy && (c.eventReceiverMask & (1 << go.layer)) != 0) { cam = c; return true; }
        return mCameras.Count == 0;
    }

    static bool Begin(GameObject go)
    {
        UICamera cam;
        if (go == null || !go.activeInHierarchy || !FindCamera(go, out cam)) return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        current = cam;
        currentCamera = cam != null ? cam.cachedCamera : null;
        Vector2 pos = currentCamera != null
            ? (Vector2)currentCamera.WorldToScreenPoint(go.transform.position)
            : new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        currentTouch = new MouseOrTouch { pos = pos, lastPos = pos, current = go, pressed = go, clickCount = 1 };
        currentTouchID = -1;
        hoveredObject = go;
        lastHit = new RaycastHit { point = go.transform.position, collider = col };
        return true;
    }

    static void End()
    {
        currentTouch = null;
        currentTouchID = -100;
        current = null;
    }

    // Host entry point of the stand-in (the Player's `click PATH`): a touch on go as NGUI delivers it,
    // OnPress(true), selection, OnPress(false), OnClick. False when no event camera takes go.
    public static bool SimulateClick(GameObject go)
    {
        if (!Begin(go)) return false;
        try
        {
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            selectedObject = go;
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        finally { End(); }
        return true;
    }

    // Host entry point of the stand-in (the Player's `type PATH TEXT`): selects the UIInput on go,
    // sets its value (onChange) and submits it (onSubmit). False when go has no UIInput or no camera takes it.
    public static bool SimulateSubmit(GameObject go, string text)
    {
        UIInput input = go != null ? go.GetComponent<UIInput>() : null;
        if (input == null || !Begin(go)) return false;
        try
        {
            selectedObject = go;
            input.value = text;
            input.Submit();
        }
        finally { End(); }
        return true;
    }
}

// Host helper of the stand-in (not an NGUI type): the state of the NGUI components on one object, for the Player's `show`.
public static class NGUIDebugText
{
    public static string Describe(GameObject go)
    {
        if (go == null) return "";
        StringBuilder sb = new StringBuilder();
        foreach (Component c in go.GetComponents<Component>())
        {
            Behaviour b = c as Behaviour;
            if (b != null && !b.enabled && !(c is UIButton || c is TweenPosition)) continue;
            string part = null;
            if (c is UILabel) part = "label \"" + Escape(((UILabel)c).text) + "\"";
            else if (c is UIInput) part = "input \"" + Escape(((UIInput)c).value) + "\"";
            else if (c is UISprite) part = "sprite " + (((UISprite)c).spriteName ?? "(none)");
            else if (c is UITexture) part = "texture " + (((UITexture)c).mainTexture != null ? ((UITexture)c).mainTexture.name : "(none)");
            else if (c is UIToggle) part = "toggle " + (((UIToggle)c).value ? "on" : "off");
            else if (c is UIProgressBar) part = c.GetType().Name.Substring(2).ToLowerInvariant() + " " + ((UIProgressBar)c).value.ToString("0.##");
            else if (c is UIButton && !((UIButton)c).isEnabled) part = "button disabled";
            // A widget slid in or out of view by a position tween: where it is now.
            else if (c is TweenPosition) part = "at " + go.transform.localPosition.x.ToString("0.##") + "," + go.transform.localPosition.y.ToString("0.##");
            // A widget that a running ping-pong scale tween makes pulse (a system's warn).
            else if (c is TweenScale && ((TweenScale)c).style == UITweener.Style.PingPong) part = "pulsing";
            if (part == null) continue;
            if (sb.Length > 0) sb.Append(", ");
            sb.Append(part);
        }
        return sb.ToString();
    }

    static string Escape(string s) { return (s ?? "").Replace("\r", "").Replace("\n", "\\n"); }
}
