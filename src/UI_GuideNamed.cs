/*
 * Naming step of the new-player guide. It shows an input with a scale tween, checks the entered
 * name, and sends a change-name request. It also fills the field from random-name responses.
 */
using UnityEngine;
using System;
using Protocols;

public class UI_GuideNamed : NetworkBehaviour
{
    [SerializeField]
    UIInput m_UserName;
    [SerializeField]
    TweenScale m_UiScale;
    [SerializeField]
    GameObject RandomBtn;
   
    public void ShowNamedView()
    {
        this.gameObject.SetActive(true);
        m_UiScale.PlayForward();
    }

    public void HideView()
    {
        // The callback is set before PlayReverse so the view is destroyed once the reverse tween
        // ends.
        m_UiScale.SetOnFinished(() => 
        {
            GameObject.Destroy(this.gameObject);
        });
        m_UiScale.PlayReverse();
    }

    void ShowInvalidTips(string tips)
    {
        NoviceGuideController ctrl = NoviceMgr.Instance.UICtrl;
        // Without a guide controller, no tip is shown.
        if (ctrl != null)
        {
            // Camera depth is set when the tip opens and again when it is confirmed.
            ctrl.SetCameraDepth(5);
            TipsManager.Instance.ShowTips(TipsType.Sure, tips, () => 
            {
                ctrl.SetCameraDepth(5);
            }, null, true);
        }
    }

    bool IsValidLength(string str)
    {
        if (str.Length > 14)
        {
            // 超过14长度无效
            return false;
        }

        // Each character counted by CountChinese adds one more, so it weighs two. Seven such
        // characters give 7 + 7 = 14, which is allowed; six plus three others give 9 + 6 = 15,
        // which is rejected.
        int countCN = GlobalFunc.CountChinese(str);
        int validLength = str.Length + countCN;
        return validLength <= 14;
    }

    public void OnClickOk()
    {
        string str = m_UserName.value;        
        // Trimmed so a name made only of spaces fails the empty check.
        str = str.Trim();

        if (string.IsNullOrEmpty(str))
        {
            ShowInvalidTips(GameConstDB.Instance.GetConstByKey("EnterPlayergame"));
            return;
        }

        if (!IsValidLength(str))
        {
            ShowInvalidTips(GameConstDB.Instance.GetConstByKey("NameLengthInvalid"));
            return;
        }
            
        ChangeNameReq req = new ChangeNameReq();
        req.IsIntroduction = true;  
        req.name = str;

        NetworkLogic.SendProto(req, true);

    }

    public override void OnEnableEx()
    {
        base.OnEnableEx();
        // The handler is registered on enable so random-name replies reach this view.
        AddNetworkHandler(ProtoID.CMD_RANDOM_NAME_RSP, this.OnRandomNameRsp);
    }

    public void OnClickRandom()
    {        
        RandomNameReq req = new RandomNameReq();
        NetworkLogic.SendProto(req, false);
    }

    public void OnRandomNameRsp(Protocol proto)
    {
        RandomNameRsp msg = proto.GetBody() as RandomNameRsp;
        // Only a parsed response with errorCode 0 replaces the typed name.
        if (msg != null && (uint)msg.errorCode == 0u)
        {
            m_UserName.value = msg.name;
        }
    }
}
