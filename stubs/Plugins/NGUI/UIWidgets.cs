// Stands in for NGUI 3's widgets and panels (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIAtlas, UISpriteData, UIPanel, UIDrawCall, UIRoot, UIViewport): no renderer, the widgets keep their state.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    Transform mTrans;
    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public GameObject cachedGameObject { get { return gameObject; } }
    public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(gameObject); } }
    public abstract float alpha { get; set; }
    public abstract Vector3[] localCorners { get; }

    public virtual Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = cachedTransform.TransformPoint(c[i]);
            return c;
        }
    }

    // Corners of the rectangle x0..x1, y0..y1: bottom-left, top-left, top-right, bottom-right.
    protected static Vector3[] Corners(float x0, float y0, float x1, float y1)
    {
        return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public Pivot rawPivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
    public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
    public Vector2 localSize { get { return new Vector2(width, height); } }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 po = NGUIMath.GetPivotOffset(mPivot);
            float x0 = -po.x * width, y0 = -po.y * height;
            return Corners(x0, y0, x0 + width, y0 + height);
        }
    }

    public virtual void MarkAsChanged() { }
    public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public override void MakePixelPerfect()
    {
        if (mTexture == null) return;
        width = mTexture.width;
        height = mTexture.height;
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] bool mEncoding = true;
    [SerializeField] int mSpacingY;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public string processedText { get { return mText; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
}

// The atlas's texture is missing art; it holds the names of its sprites.
public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
}

[System.Serializable]
public class UISpriteData
{
    public string name;
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    public bool softBorderPadding = true;

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    // Moving the offset moves what the panel shows; listeners (wrapping grids) hear of it at once.
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    // The clip region in panel space: (centre x, centre y, width, height); an unclipped panel covers the screen.
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping == UIDrawCall.Clipping.None)
            {
                Vector2 size = NGUITools.screenSize;
                UIRoot r = root;
                if (r != null) { size.y = r.activeHeight; size.x = size.y * NGUITools.screenSize.x / Mathf.Max(1f, NGUITools.screenSize.y); }
                return new Vector4(0f, 0f, size.x, size.y);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    public float width { get { return finalClipRegion.z; } }
    public float height { get { return finalClipRegion.w; } }

    public override Vector3[] localCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float hw = cr.z * 0.5f, hh = cr.w * 0.5f;
            return Corners(cr.x - hw, cr.y - hh, cr.x + hw, cr.y + hh);
        }
    }

    // The offset that keeps the rectangle min..max (panel space) inside the clip region, or covering it when larger.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float hw = cr.z * 0.5f, hh = cr.w * 0.5f;
        Vector2 areaMin = new Vector2(cr.x - hw, cr.y - hh);
        Vector2 areaMax = new Vector2(cr.x + hw, cr.y + hh);
        if (softBorderPadding && mClipping == UIDrawCall.Clipping.SoftClip)
        {
            areaMin.x += mClipSoftness.x; areaMin.y += mClipSoftness.y;
            areaMax.x -= mClipSoftness.x; areaMax.y -= mClipSoftness.y;
        }
        return NGUIMath.ConstrainRect(min, max, areaMin, areaMax);
    }
}

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public int activeHeight { get { return manualHeight; } }
}

public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
}
