/*
 * One slider row bound to a CustomFaceCfgItem. It shows the item's slider name, starts at the
 * value GetInversLerp returns, and passes slider changes, save and load on to the item.
 */
using UnityEngine;

public class UI_CustomItem : MonoBehaviour 
{
    [SerializeField]
    UILabel m_ShowName;
    [SerializeField]
    UISlider m_Slider;

    CustomFaceCfgItem m_CfgItem;

    public void SaveInfos()
    {
        if(m_CfgItem != null)
        {
            m_CfgItem.SaveBoneInfos();
        }
    }

    public void LoadInfos()
    {
        if (m_CfgItem != null)
        {
            var val = m_CfgItem.LoadBonesInfos();
            // A null result from LoadBonesInfos leaves the slider where it is.
            if (val != null)
            {
                m_Slider.value = (float)val;
            }

        }
    }

    public void OnValueChange()
    {
        if (m_CfgItem != null)
        {
            // Every slider change is passed straight to LerpMove, with no rescaling here.
            m_CfgItem.LerpMove(m_Slider.value);
        }
    }

    public void InitCustomItem(CustomFaceCfgItem cfgItem)
    {
        if (cfgItem == null)
            Debug.LogError("cfgItem is null.");

        m_CfgItem = cfgItem;
        InitUI();
    }

    void InitUI()
    {
        m_ShowName.text = m_CfgItem.m_SliderName;
        m_Slider.value = m_CfgItem.GetInversLerp();
    }
}
