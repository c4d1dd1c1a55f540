/*
 * Builds the face-customization slider list from the older config format and passes save, load and
 * play requests on to it. On Start it chooses a config. With no object named girl, it uses a copy
 * of the test head config. Otherwise it uses a copy of the real head config, hides the parent of
 * the scene's own head and shows the idle controller. One UI_CustomItem is created in the grid for
 * each config entry that has a slider name. Save and load are then sent to every created item in
 * turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomFaceController : MonoBehaviour 
{
    [SerializeField]
    PlayerIdleController m_IdleCtrl;
    [SerializeField]
    UIGrid m_LayoutGrid;
    [SerializeField]
    RuntimeAnimatorController m_AnimatorCtrl;

    [SerializeField]
    GameObject m_CustomItemPrefab;
    [SerializeField]
    Transform m_HeadTrans;

    CustomFaceCfgs m_CfgInfos;

    [SerializeField]
    CustomFaceCfgs m_RealHeadCfg;
    [SerializeField]
    CustomFaceCfgs m_TestHeadCfg;
    [SerializeField]
    SkinnedMeshRenderer m_Mesh;
    Animator m_Animator;

    List<UI_CustomItem> m_CustomItemCtrls = new List<UI_CustomItem>();

    public void OnSaveInfo()
    {
        foreach (var ctrl in m_CustomItemCtrls)
        {
            ctrl.SaveInfos();
        }
    }

    public void OnLoadInfo()
    {
        foreach (var ctrl in m_CustomItemCtrls)
        {
            ctrl.LoadInfos();
        }
    }

    public void OnPlay()
    {
        if (m_Animator != null)
        {
            // The controller is detached and set again before the animator is enabled, so playback
            // starts fresh from the controller's entry state.
            m_Animator.runtimeAnimatorController = null;
            m_Animator.runtimeAnimatorController = m_AnimatorCtrl;
            m_Animator.enabled = true;
        }

        m_IdleCtrl.enabled = true;
        m_IdleCtrl.PlayIdle();
    }

    void InitInfo()
    {
        var trans = GameObject.Find("girl");

        if(trans == null)
        {
            // A copy of the config asset is used, not the serialized reference itself.
            m_CfgInfos = Instantiate(m_TestHeadCfg) as CustomFaceCfgs;
        }
        else
        {
            m_HeadTrans.transform.parent.gameObject.SetActive(false);
            m_IdleCtrl.gameObject.SetActive(true);

            m_CfgInfos = Instantiate(m_RealHeadCfg) as CustomFaceCfgs;

            // The animator is taken from this nested head bone only when the path is found. It
            // stays disabled and without a controller until OnPlay turns it on again.
            m_HeadTrans = trans.transform.FindDeepChild("Bip01 Head/g_head_1");
            if(m_HeadTrans != null)
            {
                m_Animator = m_HeadTrans.GetComponent<Animator>();
                m_Animator.enabled = false;
                m_Animator.runtimeAnimatorController = null;
            }
        }

        UI_CustomItem item = null;
        foreach (var cfg in m_CfgInfos.m_CustomFaceConfigs)
        {
            // Entries that are null or have an empty slider name get no item.
            if (cfg == null || string.IsNullOrEmpty(cfg.m_SliderName))
                continue;

            trans = Instantiate(m_CustomItemPrefab) as GameObject;
            if (trans != null)
            {
                item = trans.GetComponent<UI_CustomItem>();
                if (item != null)
                {
                    item.InitCustomItem(cfg);
                    m_LayoutGrid.AddChild(trans.transform);
                    GlobalFunc.ResetTransform(trans.transform);
                    // Only items that were created and had a UI_CustomItem component are kept, and
                    // these receive the later save and load calls.
                    m_CustomItemCtrls.Add(item);
                }
            }
        }
    }

    void MeshTest()
    {
    }

    void Start()
    {
        MeshTest();
        InitInfo();
    }
}
