/*
 * Shows a popup with a portrait and an encouraging line for a given id after a win or a loss. A
 * click closes it and reports through CloseCallback.
 */
using UnityEngine;
using System;

public class UI_BoyFriendEncourage : MonoBehaviour
{
    [SerializeField]
    UISprite m_PortraitSprite;
    [SerializeField]
    UILabel m_EncourageLabel;
    [SerializeField]
    GameObject m_ScaleGo;

    public Action CloseCallback;

    TweenControlTips m_TweenCtrl;

    public void ShowEncourage(bool isLose, int boyFriendId)
    {
        PkEncourageDB gameDb = DatabaseMgr.GetGameDB<PkEncourageDB>(false);

        // If the database check fails, the method stops without showing the popup.
        if (!GlobalFunc.CheckField("UI_BoyFriendEncourage.ShowEncourage", gameDb)) { return; }

        gameObject.SetActive(true);

        PkEncourage data = gameDb.GetEncourage(boyFriendId);
        // With no entry for the id, the popup is still shown with its previous content, and
        // m_TweenCtrl keeps its previous value.
        if (data != null)
        {
            m_PortraitSprite.spriteName = data.Icon;
            m_PortraitSprite.MakePixelPerfect();

            // Uses the loss text when isLose is true and the win text otherwise.
            m_EncourageLabel.text = isLose ? data.LoseEncourage : data.WinEncourage;

            m_TweenCtrl = TweenControlTips.ShowTweenControl(m_ScaleGo);
        }
    }

    public void OnClickBlock()
    {
        // Without a tween the popup is hidden at once; otherwise it is hidden and CloseCallback fires only after the hide tween ends.
        if (m_TweenCtrl == null)
        {
            gameObject.SetActive(false);
            if (CloseCallback != null)
            {
                CloseCallback();
            }
            return;
        }
        m_TweenCtrl.HideTweenControl(() => 
        {
            gameObject.SetActive(false);
            if (CloseCallback != null)
            {
                CloseCallback();
            }
        });
    }
}
