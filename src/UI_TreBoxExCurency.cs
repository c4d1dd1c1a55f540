/*
 * Panel for turning four-leaf-clover fragments into clovers. UpdataExChangeLeafPage refreshes the
 * counts, and the synthesis button sends the compound request only when enough fragments are held.
 * Show and hide go through tweens. The continue button returns TreasureBoxController to its start
 * after the hide tween.
 */
using UnityEngine;
using Protocols;

public class UI_TreBoxExCurency : MonoBehaviour
{
    [SerializeField]
    private UILabel m_CurFourLeafCloversLab;
    [SerializeField]
    private UILabel m_CurFourLeafCloverFragCountLab;
    
    private int nowLeafFragCount;
    /// <summary>
    /// Number of fragments needed for one clover.
    /// </summary>
    private int ExchangeRate = 50;//四叶草碎片兑换倍率
    private bool IsCanToExchange
    {
        get
        {
            return nowLeafFragCount >= ExchangeRate;
        }
    }

    public void UpdataExChangeLeafPage(int mNowLeafCount, int mFragCount)
    {
        nowLeafFragCount = mFragCount;
        m_CurFourLeafCloversLab.text = string.Format(GameConstDB.Instance.GetConstByKey("CurFourLeafCloverCount"), mNowLeafCount);
        // The second number is how many clovers the fragments make, by integer division: 120 / 50
        // = 2.
        m_CurFourLeafCloverFragCountLab.text = string.Format(GameConstDB.Instance.GetConstByKey("FourLeafFragExchangeMsg"), mFragCount, (mFragCount / ExchangeRate));
    }


    /// <summary>
    /// 点击按钮显示面板
    /// </summary>
    public void OnShowClick()
    {
        TweenControlTips.ShowTweenControl(gameObject);
    }
    /// <summary>
    /// 点击隐藏面板
    /// </summary>
    public void OnHideClick()
    {
        TweenControlTips.HideTweenControl(gameObject);
    }
    /// <summary>
    /// 合成四叶草
    /// </summary>
    public void OnSynthesisBtnClick() 
    {
        // Below the rate only a tip is shown, and no request is sent.
        if (IsCanToExchange)
        {
            NetworkLogic.SendProto(new TreasureBoxCompoundCloveReq(), false);
        }
        else
        {
            TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("CannotSynthFourLeafClover"));
        }
    }

    /// <summary>
    /// 关闭面板继续抽奖
    /// </summary>
    public void OnGoOnBtnClick()
    {
        TweenControlTips.HideTweenControl(gameObject, () =>
        {
            if (GlobalFunc.CheckField("",TreasureBoxController.Instance))
            {
                TreasureBoxController.Instance.RevertToStart(); 
            }
        });
    }
}
