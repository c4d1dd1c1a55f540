/*
 * At start in play mode, compares the screen aspect with the UIRoot's manual design size and fills
 * the spare space with borders through a UIFillerControl, loading its prefab when none is
 * assigned. Because of ExecuteInEditMode, Start also runs in the editor. There it can create a
 * reference widget of the design size, but it adds no borders.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootAdjust : MonoBehaviour {

    UIRoot mRoot;
    public GameObject UIBorder;
    public UIFillerControl Filler;

    void Start()
    {
        mRoot = GetComponent<UIRoot>();

        if (UIBorder == null)
        {
            UIBorder = new GameObject("UIReferenceBorder");
            UIBorder.transform.parent = gameObject.transform;
            GlobalFunc.ResetTransform(UIBorder.transform);
            UIWidget widget = UIBorder.AddComponent<UIWidget>();
            widget.width = mRoot.manualWidth;
            widget.height = mRoot.manualHeight;
        }

        if (Application.isPlaying)
        {
            UnityEngine.Vector2 size = NGUITools.screenSize;
            float Aspect = size.x / size.y;
            float preaspect = (float)mRoot.manualWidth / (float)mRoot.manualHeight;

            // Example: a 1280x720 design gives about 1.778, and a 2340x1080 screen gives about
            // 2.167, so side borders are shown. Equal aspects show no borders and load nothing.
            if (Aspect > preaspect)
            {
                if (Filler == null)
                { LoadFiller(); }
                Filler.ShowVerticalBorder(mRoot, Aspect);
            }
            else if (Aspect < preaspect)
            {
                if (Filler == null)
                { LoadFiller(); }
                Filler.ShowHorizontalBorder(mRoot, Aspect);
            }
        }
    }
    /// <summary>
    /// 加载填充边框
    /// </summary>
    private void LoadFiller()
    {
        var obj = Resources.Load<UnityEngine.GameObject>("Prefabs/Others/Ver/UIBorderFiller");
        // The spawn position is discarded: the transform is reset after the object is parented.
        obj = Instantiate(obj, UnityEngine.Vector3.one, UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero)) as UnityEngine.GameObject;
        obj.transform.parent = transform;
        GlobalFunc.ResetTransform(obj.transform);
        Filler = obj.GetComponent<UIFillerControl>();

        if (Filler == null)
        { 
			Logger.LogError("No UIFillerControl Attached to  Prefabs/Others/Ver/UIBorderFiller"); 
		}
    }
}
