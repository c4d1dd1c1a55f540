/*
 * Slider row for NewCustomFaceCtrl. InitCustomItem copies the part id, transform part, axis and
 * controller from ItemParams, and every slider change is passed to the controller's CustomFace.
 */
using UnityEngine;

public class UI_NewCustomItem : MonoBehaviour 
{
    [SerializeField]
    UILabel m_ShowName;
    [SerializeField]
    UISlider m_Slider;

    public int m_nFacePartId = -1;

    public CustomPartType m_PartType;
    public CustomAxes m_Axes;

    NewCustomFaceCtrl m_Ctrl;

    public void OnValueChange()
    {
        m_Ctrl.CustomFace(m_Slider.value, m_nFacePartId, m_PartType, m_Axes);
    }

    public void InitCustomItem(ItemParams param)
    {
        m_nFacePartId = param.FacePartId;
        m_PartType = param.PartType;
        m_Axes = param.Axes;
        m_Ctrl = param.Controller;

        m_ShowName.text = param.SliderName;
    }

    void Start()
    {
        // Starts in the middle, which CustomFace maps to zero, so each axis begins at its
        // OriginVal.
        m_Slider.value = 0.5f;
    }
}
public class ItemParams
{
    public int FacePartId = -1;

    public CustomPartType PartType;
    public CustomAxes Axes;
    public NewCustomFaceCtrl Controller;

    public string SliderName;
}
