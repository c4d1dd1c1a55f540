/*
 * When a drag is released over short content, springs the scroll bar to one end and then resets
 * the scroll view. Press picks the target and starts the spring, and Update lerps the bar each
 * frame until IsFinish. A new press cancels the spring.
 */
using UnityEngine;

public class SpringSlider : MonoBehaviour 
{
	[SerializeField]
	private UIScrollBar m_ScrollBar;
    [SerializeField]
    private UIScrollView m_ScroolView;
    [SerializeField]
    private float m_SpringRate = 0.8f;
    [SerializeField]
    private float m_Strength = 4.5f;
    
    private bool needSpring = false;
    private float springTarget = 0;

    public void Press(bool pressed)
    {
        if (!pressed)//抬起时判断是否适合spring
        {
            if (m_ScrollBar != null && NeedSpring())
            {
                // Pivots up to Center in the Pivot enum's order spring to 0, the rest to 1. A bar
                // already within 0.01 of its target is left alone.
                if (m_ScroolView.contentPivot <= UIWidget.Pivot.Center)
                {
                    if (m_ScrollBar.value < 0.01f)
                    {
                        return;
                    }
                    springTarget = 0;
                }
                else
                {
                    if (m_ScrollBar.value > 0.99f)
                    {
                        return;
                    }
                    springTarget = 1;
                }
                needSpring = true;
                // Clearing momentum keeps the scroll view's own inertia from moving the content
                // during the spring.
                m_ScroolView.currentMomentum = Vector3.zero;
            }
        }
        else
        {
            needSpring = false;
        }
    }

    private bool NeedSpring()
    {
        Bounds b = m_ScroolView.bounds;
        UIPanel panel = m_ScroolView.panel;
        // E.g. with panel height 600 and rate 0.8, only content shorter than 480 springs.
        return b.size.y < panel.height * m_SpringRate;
    }

    private bool IsFinish()
    {
        if (m_ScroolView.contentPivot <= UIWidget.Pivot.Center)
        {
            return m_ScrollBar.value <= 0.01f;
        }
        else
        {
            return m_ScrollBar.value >= 0.99f;
        }
	}

	void Update ()
    {
        if (needSpring)
        {

            m_ScrollBar.value = NGUIMath.SpringLerp(m_ScrollBar.value, springTarget, m_Strength, Time.deltaTime);
            if (IsFinish())
            {
                m_ScroolView.ResetPosition();
                needSpring = false;
            }
        }
    }
}
