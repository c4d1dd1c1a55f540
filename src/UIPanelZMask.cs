/*
 * Configures a BoxZMask on this object's mesh from a padding panel and the UI camera, and pushes
 * chosen targets away from the camera. On enable it sets the mask's margin to the root's manual
 * design rectangle, centred on the origin, and sets its padding to the panel's corners expressed
 * in this transform's space. It then updates the mask. MaskTarget shifts a target by
 * cullingDistance along the direction from the camera to this object.
 */
using UnityEngine;


/// <summary>
/// 调整层次的遮罩.
/// 给moHua专用的遮罩:控制遮罩层在指定层级显示
/// 规则:按照自己指定的层级在相机上建立界限，只显示规定层级
/// 
/// 注意:musubi的UI 设置在480*320的UIRoot下, NGUI的UI设置在1280*640的UIRoot的下面.
/// </summary>
[RequireComponent(typeof (MeshFilter))]
[RequireComponent(typeof (MeshRenderer))]
public class UIPanelZMask : MonoBehaviour
{
    [SerializeField]
    Camera uiCamera;
    [SerializeField]
    UIPanel paddingPanel;
    
    BoxZMask zMask;

    [SerializeField]
    float cullingDistance = 1.0f;    

    void Init()
    {
        // The mask is created once, on the first enable that has both references set.
        if (zMask == null)
            zMask = new BoxZMask(GetComponent<MeshFilter>());
    }
   

    public void MaskTarget(Transform target)
    {
        if (null == target)
            return;
        
        Vector3 dir = transform.position - uiCamera.transform.position;
        dir.Normalize();

        Vector3 pos = uiCamera.transform.InverseTransformPoint(target.position);

        pos = pos + dir * cullingDistance;

        target.position = uiCamera.transform.TransformPoint(pos);
    }

    void OnEnable()
    {
        if (null == paddingPanel || null == uiCamera)
        {
            Logger.LogWarning(string.Format("panddingPanel is {0}, uiCamera is {1}", paddingPanel, uiCamera));
            return;
        }
        this.Init();

        // Half sizes are used because the rectangle is centred. For example, a 1280x640 root gives
        // x of ±640 and y of ±320.
        var visibleWidth = paddingPanel.root.manualWidth / 2f;
        var visibleHeight = paddingPanel.root.manualHeight / 2f;
        //remove screen.
        zMask.SetMargin(new Vector3(-visibleWidth, visibleHeight), new Vector3(visibleWidth, visibleHeight), new Vector3(visibleWidth, -visibleHeight), new Vector3(-visibleWidth, -visibleHeight));
        
        //add another window.
        var corners = BoxZMask.CoordinateConversion(paddingPanel.worldCorners, transform);
        // Flattening z puts the padding corners in the same z = 0 plane as the margin corners.
        for (int i = 0; i < corners.Length; i++)
            corners[i].z = 0;

        // Starting at corner index 1 matches the margin's order: top-left, top-right,
        // bottom-right, bottom-left.
        zMask.SetPadding(corners[1], corners[2], corners[3], corners[0]);
        zMask.UpdateMask();
    }

}
