/*
 * Drives face bones from sliders built out of a NewCustomFaceCfgs component. Start hides any
 * object named girl. InitInfo then finds each configured bone under the head transform, stores the
 * bones per face part in m_Bones, and creates one UI_NewCustomItem for each enabled axis. Each
 * item calls CustomFace with its slider value, part id, transform part and axis. CustomFace
 * rescales the value and writes the new local value into every bone of that part through
 * ChangeV3Value.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewCustomFaceCtrl : MonoBehaviour 
{
    [SerializeField]
    UIGrid m_LayoutGrid;
    [SerializeField]
    UI_NewCustomItem m_CustomItemPrefab;
    [SerializeField]
    Transform m_HeadTrans;
    [SerializeField]
    NewCustomFaceCfgs m_HeadCfg;

    List<UI_NewCustomItem> m_CustomItemCtrls = new List<UI_NewCustomItem>();

    List<Transform[]> m_Bones = new List<Transform[]>();

    public void CustomFace(float value, int facePartId, CustomPartType partType, CustomAxes axes)
    {
        // Maps a slider value from 0..1 to -1..1. For example, 0.75 becomes (0.75 - 0.5) * 2 =
        // 0.5. The middle value 0.5 gives 0, which leaves each axis at its OriginVal.
        value -= 0.5f;
        value *= 2;

        // Part ids outside the range of arrays built by InitInfo are ignored.
        if (facePartId < 0 || facePartId >= m_Bones.Count)
            return;

        var boneTrs = m_Bones[facePartId];

        NewCustomFaceCfgs.BoneInfo cfg = null;
        // m_Bones[facePartId] was built with one entry per BoneInfo, so index i also selects that
        // bone's config.
        for (int i = 0; i < boneTrs.Length; ++i )
        {
            cfg = m_HeadCfg.FaceConfigs[facePartId].BoneInfos[i];
            switch (partType)
            {
                case CustomPartType.Position:
                    
                    // Only position passes NeedReverse, and ChangeV3Value applies it to the X axis
                    // alone.
                    boneTrs[i].localPosition = ChangeV3Value(boneTrs[i].localPosition, axes, value, cfg.Position, cfg.NeedReverse);
                    break;
                case CustomPartType.Rotation:
                    // Rotation goes through Euler angles. The chosen angle is replaced, and the
                    // other two keep what eulerAngles returns, which Unity reports in the 0..360
                    // range.
                    boneTrs[i].localRotation = Quaternion.Euler(ChangeV3Value(boneTrs[i].localRotation.eulerAngles, axes, value, cfg.Rotation));
                    break;
                case CustomPartType.Scale:
                    boneTrs[i].localScale = ChangeV3Value(boneTrs[i].localScale, axes, value, cfg.Scale);
                    break;
            }
        }
    }

    /// <summary>
    /// Replaces one component with OriginVal + OffsetVal * val and keeps the other two. For
    /// example, OriginVal 1, OffsetVal 0.2 and val -0.5 give 0.9. The result is absolute, not added
    /// to the current value, so the same slider value always gives the same pose.
    /// </summary>
    Vector3 ChangeV3Value(Vector3 ori, CustomAxes axes, float val, NewCustomFaceCfgs.TransPartInfo info, bool needReverse = false)
    {
        switch (axes)
        {
            case CustomAxes.X:
                if (needReverse)
                    val = -val;
                ori.x = info.XAxes.OriginVal + info.XAxes.OffsetVal * val;
                break;
            case CustomAxes.Y:
                ori.y = info.YAxes.OriginVal + info.YAxes.OffsetVal * val;
                break;
            case CustomAxes.Z:
                ori.z = info.ZAxes.OriginVal + info.ZAxes.OffsetVal * val;
                break;
        }

        return ori;
    }

    void InitInfo()
    {
        var cfgs = m_HeadCfg.FaceConfigs;
        NewCustomFaceCfgs.BoneInfo b = null;
        for (int i = 0; i < cfgs.Length; ++i)
        {
            // Each part gets an array sized to its BoneInfos, filled by searching for each bone
            // name under m_HeadTrans, so bone order matches config order.
            m_Bones.Add(new Transform[cfgs[i].BoneInfos.Length]);
            for(int j = 0; j < cfgs[i].BoneInfos.Length; ++j)
            {
                m_Bones[i][j] = m_HeadTrans.FindDeepChild(cfgs[i].BoneInfos[j].BoneName);
            }

            // Which sliders appear is decided by the part's first bone alone, so every part needs
            // at least one BoneInfo.
            b = cfgs[i].BoneInfos[0];

            if(!b.Position.IsDisable)
            {
                if(!b.Position.XAxes.IsDisable)
                {
                    // No PartType or Axes is given here, so this item gets each enum's zero value.
                    // Its name labels it as position X.
                    CreateSlider(new ItemParams
                    {
                        FacePartId = i,
                        Controller = this,
                        SliderName = cfgs[i].FacePartName + "位置" + cfgs[i].BoneInfos[0].Position.XAxes.AxesName
                    });
                }

                if(!b.Position.YAxes.IsDisable)
                {
                    CreateSlider(new ItemParams
                    {
                        FacePartId = i,
                        Controller = this,
                        Axes = CustomAxes.Y,
                        SliderName = cfgs[i].FacePartName + "位置" + cfgs[i].BoneInfos[0].Position.YAxes.AxesName
                    });
                }

                if(!b.Position.ZAxes.IsDisable)
                {
                    CreateSlider(new ItemParams
                    {
                        FacePartId = i,
                        Controller = this,
                        Axes = CustomAxes.Z,
                        SliderName = cfgs[i].FacePartName + "位置" + cfgs[i].BoneInfos[0].Position.ZAxes.AxesName
                    });
                }
            }

            // Rotation and scale check only the part-level IsDisable flag and then create all
            // three axis sliders, without reading the per-axis flags.
            if(!b.Rotation.IsDisable)
            {
                CreateSlider(new ItemParams
                {
                    FacePartId = i,
                    Controller = this,
                    PartType = CustomPartType.Rotation,
                    SliderName = cfgs[i].FacePartName + "旋转" + cfgs[i].BoneInfos[0].Rotation.XAxes.AxesName
                });
                CreateSlider(new ItemParams
                {
                    FacePartId = i,
                    Controller = this,
                    PartType = CustomPartType.Rotation,
                    Axes = CustomAxes.Y,
                    SliderName = cfgs[i].FacePartName + "旋转" + cfgs[i].BoneInfos[0].Rotation.YAxes.AxesName
                });
                CreateSlider(new ItemParams
                {
                    FacePartId = i,
                    Controller = this,
                    PartType = CustomPartType.Rotation,
                    Axes = CustomAxes.Z,
                    SliderName = cfgs[i].FacePartName + "旋转" + cfgs[i].BoneInfos[0].Rotation.ZAxes.AxesName
                });
            }

            if(!b.Scale.IsDisable)
            {
                CreateSlider(new ItemParams
                {
                    FacePartId = i,
                    Controller = this,
                    PartType = CustomPartType.Scale,
                    SliderName = cfgs[i].FacePartName + "伸缩" + cfgs[i].BoneInfos[0].Scale.XAxes.AxesName
                });
                CreateSlider(new ItemParams
                {
                    FacePartId = i,
                    Controller = this,
                    PartType = CustomPartType.Scale,
                    Axes = CustomAxes.Y,
                    SliderName = cfgs[i].FacePartName + "伸缩" + cfgs[i].BoneInfos[0].Scale.YAxes.AxesName
                });
                CreateSlider(new ItemParams
                {
                    FacePartId = i,
                    Controller = this,
                    PartType = CustomPartType.Scale,
                    Axes = CustomAxes.Z,
                    SliderName = cfgs[i].FacePartName + "伸缩" + cfgs[i].BoneInfos[0].Scale.ZAxes.AxesName
                });
            }
        }
    }

    void CreateSlider(ItemParams param)
    {
        // Each item is given its parameters before it is parented to the grid and tracked in
        // m_CustomItemCtrls.
        var trans = Instantiate(m_CustomItemPrefab) as UI_NewCustomItem;
        if (trans != null)
        {
            trans.InitCustomItem(param);
            m_CustomItemCtrls.Add(trans);
            m_LayoutGrid.AddChild(trans.transform);
            GlobalFunc.ResetTransform(trans.transform);
        }
    }

    void Start()
    {
        // Any object named girl is deactivated before the sliders are built.
        var trans = GameObject.Find("girl");
        if (trans != null)
            trans.SetActive(false);

        InitInfo();
    }
}
