// Stands in for the iTween animation plug-in: MoveTo, RotateTo, RotateAdd, ScaleTo, ShakePosition driven by a Hashtable of arguments, run over frame time.
using System;
using System.Collections;
using UnityEngine;

// One running tween, a component on the moving object; removed when done. Reads the keys
// position / path / rotation / amount / scale, time, delay, islocal, looptype, onstart / oncomplete
// (+target, +params).
public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }

    string mKind;
    Hashtable mArgs;
    float mTime, mDelay, mElapsed;
    bool mLocal, mStarted, mBack;
    LoopType mLoop;
    Vector3 mFrom, mTo;
    Vector3[] mPath;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "rotateadd", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, "shake", Hash("amount", amount, "time", time)); }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tw = target.AddComponent<iTween>();
        tw.mKind = kind;
        tw.mArgs = args;
        // A speed key is ignored here, so time alone sets the duration, while iTween can take
        // speed in place of time.
        tw.mTime = Number(args, "time", 1f);
        tw.mDelay = Number(args, "delay", 0f);
        tw.mLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tw.mLoop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        tw.mPath = args["path"] as Vector3[];
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    Vector3 Current()
    {
        Transform t = transform;
        switch (mKind)
        {
            case "rotate":
            case "rotateadd": return mLocal ? t.localEulerAngles : t.eulerAngles;
            case "scale": return t.localScale;
            default: return mLocal ? t.localPosition : t.position;
        }
    }

    void Apply(Vector3 v)
    {
        Transform t = transform;
        switch (mKind)
        {
            case "rotate":
            case "rotateadd": if (mLocal) t.localEulerAngles = v; else t.eulerAngles = v; break;
            case "scale": t.localScale = v; break;
            default: if (mLocal) t.localPosition = v; else t.position = v; break;
        }
    }

    void Begin()
    {
        mStarted = true;
        mFrom = Current();
        switch (mKind)
        {
            case "move": mTo = mPath != null && mPath.Length > 0 ? mPath[mPath.Length - 1] : (Vector3)mArgs["position"]; break;
            case "rotate": mTo = (Vector3)mArgs["rotation"]; break;
            case "rotateadd": mTo = mFrom + (Vector3)mArgs["amount"]; break;
            case "scale": mTo = (Vector3)mArgs["scale"]; break;
            default: mTo = (Vector3)mArgs["amount"]; break;
        }
        if (mKind == "rotate")
            for (int i = 0; i < 3; ++i) mTo[i] = mFrom[i] + Mathf.Repeat(mTo[i] - mFrom[i] + 180f, 360f) - 180f;
        Callback("onstart");
    }

    void Update()
    {
        if (!mStarted)
        {
            mDelay -= Time.deltaTime;
            if (mDelay > 0f) return;
            Begin();
        }
        mElapsed += Time.deltaTime;
        float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        Sample(mBack ? 1f - t : t, t);
        if (t < 1f) return;
        if (mLoop == LoopType.none)
        {
            Destroy(this);
            Callback("oncomplete");
            return;
        }
        mElapsed = 0f;
        if (mLoop == LoopType.pingPong) mBack = !mBack;
    }

    // The default ease of iTween: fast out, slow in.
    static float Ease(float t) { return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t); }

    void Sample(float t, float progress)
    {
        if (mKind == "shake")
        {
            float left = 1f - progress;
            Vector3 r = new Vector3(UnityEngine.Random.Range(-mTo.x, mTo.x), UnityEngine.Random.Range(-mTo.y, mTo.y), UnityEngine.Random.Range(-mTo.z, mTo.z));
            Apply(progress >= 1f ? mFrom : mFrom + r * left);
            return;
        }
        // Any easetype key is ignored and every tween uses this one curve, while iTween reads
        // easetype and falls back to this ease only when it is absent.
        float e = Ease(t);
        if (mKind == "move" && mPath != null && mPath.Length > 1)
        {
            // Path points are joined by straight segments here, while iTween moves along a
            // Catmull-Rom spline through them.
            float along = e * (mPath.Length - 1);
            int i = Mathf.Min(Mathf.FloorToInt(along), mPath.Length - 2);
            Apply(Vector3.Lerp(mPath[i], mPath[i + 1], along - i));
            return;
        }
        Apply(mFrom + (mTo - mFrom) * e);
    }

    void Callback(string key)
    {
        if (!mArgs.ContainsKey(key)) return;
        GameObject target = mArgs[key + "target"] as GameObject ?? gameObject;
        target.SendMessage((string)mArgs[key], mArgs[key + "params"], SendMessageOptions.DontRequireReceiver);
    }
}
