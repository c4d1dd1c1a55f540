/*
 * Forwards NGUI press events on this collider to a SpringSlider. It uses the serialized one, or
 * else one found by searching upward from this transform.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragSpringSlider : MonoBehaviour 
{
    [SerializeField]
    private SpringSlider m_Slider;
    // 是否已执行生命周期方法中的Start()
    private bool m_Started = false;

    private void FindSpringSlider()
    {
        SpringSlider slider = NGUITools.FindInParents<SpringSlider>(this.transform);
        if (m_Slider == null)
        {
            m_Slider = slider;
        }
    }

    private void OnPress(bool pressed)
    {
		if (m_Slider != null)
		{
			m_Slider.Press(pressed);
		}
    }

    void OnEnable()
    {
        // Before Start runs, Start does the lookup; later re-enables retry it only while no slider
        // is set.
        if (m_Started && m_Slider == null)
        {
            FindSpringSlider();
        }
    }

    void Start()
    {
        m_Started = true;
        FindSpringSlider();
    }
}
