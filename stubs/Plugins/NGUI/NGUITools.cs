// Stands in for NGUI 3's helpers: NGUITools, NGUIMath, BetterList<T>, Localization.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    static string mClipboard = "";

    // No system clipboard here: the text is kept.
    public static string clipboard { get { return mClipboard; } set { mClipboard = value ?? ""; } }
    public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans != null ? FindInParents<T>(trans.gameObject) : null;
    }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public static class NGUIMath
{
    // x: 0 left, 0.5 centre, 1 right; y: 0 bottom, 0.5 centre, 1 top.
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        int col = (int)pv % 3, row = (int)pv / 3;
        return new Vector2(col * 0.5f, 1f - row * 0.5f);
    }

    // Moves a value towards the target, faster with more strength; frame-rate independent.
    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        return Mathf.Lerp(from, to, SpringFactor(strength, deltaTime));
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringFactor(strength, deltaTime));
    }

    static float SpringFactor(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        // NGUI's SpringLerp works this out differently, by rounding deltaTime to whole
        // milliseconds and lerping once per millisecond by 0.001 × strength; this closed form
        // comes close for moderate strengths but is not identical, and it skips that rounding.
        return 1f - (float)Math.Exp(-strength * deltaTime);
    }

    // The offset that moves the rectangle (minRect, maxRect) inside the area, or over it when the rectangle is the larger.
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x), Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
    }

    static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        bool fits = max - min <= areaMax - areaMin;
        if (fits ? min < areaMin : min > areaMin) return areaMin - min;
        if (fits ? max > areaMax : max < areaMax) return areaMax - max;
        return 0f;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

    // The bounds of every widget under content (itself included), in relativeTo's local space.
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(true))
        {
            if (!considerInactive && (!w.enabled || !ActiveBelow(w.transform, content))) continue;
            foreach (Vector3 wc in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(wc);
                if (!any) { min = max = p; any = true; }
                else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
            }
        }
        if (!any) return new Bounds(content == relativeTo ? Vector3.zero : relativeTo.InverseTransformPoint(content.position), Vector3.zero);
        return new Bounds((min + max) * 0.5f, max - min);
    }

    // Active from t up to top, whether or not top's own parents are.
    static bool ActiveBelow(Transform t, Transform top)
    {
        for (; t != null; t = t.parent)
        {
            if (!t.gameObject.activeSelf) return false;
            if (t == top) break;
        }
        return true;
    }
}

/// <summary>
/// Unlike NGUI's BetterList, which exposes its backing array as a public buffer field and keeps
/// size as a field, this version wraps a List&lt;T&gt;. Reading past size therefore throws here,
/// where NGUI can hand back a stale slot still left in its buffer.
/// </summary>
public class BetterList<T> : IEnumerable<T>
{
    readonly List<T> mList = new List<T>();

    public int size { get { return mList.Count; } }
    public T this[int i] { get { return mList[i]; } set { mList[i] = value; } }
    public void Add(T item) { mList.Add(item); }
    public bool Remove(T item) { return mList.Remove(item); }
    public void Clear() { mList.Clear(); }
    public IEnumerator<T> GetEnumerator() { return mList.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return mList.GetEnumerator(); }
}

// Reads the text asset "Localization" from Resources: "key,value" lines, or a table whose header is "KEY,<language>,…".
public static class Localization
{
    static readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    static string mLanguage;

    public static string language { get { return mLanguage; } set { Init(value); } }

    public static void Init(string lang)
    {
        mLanguage = lang;
        mDictionary.Clear();
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null) return;
        int column = 1;
        bool first = true;
        foreach (string raw in asset.text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.Length == 0) continue;
            // Cells are split at every comma with no quoting, unlike NGUI's CSV reader, which
            // honours quoted cells. In table form a translation that contains a comma is cut at
            // it, while the key,value form keeps the rest of the line.
            string[] cells = line.Split(',');
            if (first && cells[0] == "KEY")
            {
                column = Math.Max(1, Array.IndexOf(cells, lang));
                first = false;
                continue;
            }
            first = false;
            if (cells.Length > column) mDictionary[cells[0]] = column == 1 ? line.Substring(cells[0].Length + 1) : cells[column];
        }
    }

    public static string Get(string key)
    {
        string val;
        return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
    }
}
