/*
 * Shows an unlock prompt built from an SUnlockInfo: condition, progress text and slider, and buy
 * button text. The key icon sits left of the condition text. The buy button runs the given
 * callback, or closes the prompt when there is none.
 */
using UnityEngine;
using System;

public class UI_UnlockTips : MonoBehaviour
{
    // 解锁条件
    [SerializeField]
    private UILabel m_UnlockCondLabel = null;
    // 钥匙图标
    [SerializeField]
    private UISprite m_KeySprite = null;
    // 解锁进度条
    [SerializeField]
    private UILabel m_ProgressLabel = null;
    [SerializeField]
    private UISlider m_ProgressSlider = null;
    // 购买按钮
    [SerializeField]
    private UILabel m_BuyBtnLabel = null;

    /// <summary>
    /// Kept so ShowUnlockTips can be called again to refresh from the same info.
    /// </summary>
    private SUnlockInfo m_UnlockInfo;
    private Action m_BuyBtnCallback;

    /// <summary>
    /// Stores the info and callback before showing, since ShowUnlockTips reads only the stored
    /// info.
    /// </summary>
    public void InitUnlockTips(SUnlockInfo info, Action buyCallback)
    {
        m_UnlockInfo = info;
        m_BuyBtnCallback = buyCallback;

        this.ShowUnlockTips();
    }

    public void ShowUnlockTips()
    {
        m_UnlockCondLabel.text = m_UnlockInfo.UnlockCond;
        m_ProgressLabel.text = m_UnlockInfo.ProgressTxt;
        m_ProgressSlider.value = m_UnlockInfo.ProgressNum;
        m_BuyBtnLabel.text = m_UnlockInfo.BuyButtonTxt;

        Vector3 vec = m_KeySprite.transform.localPosition;
        // Places the key just left of the centred condition label. Example: label width 200 and
        // key width 40 give x = -(100 + 20) = -120. The key half-width uses integer division, so a
        // width of 41 counts as 20.
        vec.x = - (m_UnlockCondLabel.localSize.x / 2f + m_KeySprite.width / 2);
        m_KeySprite.transform.localPosition = vec;

        gameObject.SetActive(true);
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A null callback makes Buy behave like Cancel. A given callback does not close the prompt
    /// itself.
    /// </summary>
    public void OnClickBuy()
    {
        if (m_BuyBtnCallback != null)
        {
            m_BuyBtnCallback();
        }
        else
        {
            OnClickCancel();
        }
    }

}
