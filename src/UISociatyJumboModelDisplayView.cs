/*
 * Shows one suit from the guild suit shop: its name from SuitdataDB, its price, and the required
 * activity, which shows only while the suit is locked. It then puts the suit's items on the model
 * through ModelDisplayCtrl with this view's camera settings. Back and exchange clicks go to
 * handlers the owner assigns, and exchange passes the goods shown last.
 */
using System;
using UnityEngine;

/// <summary>
/// One suit of the guild's suit shop on the model, with its price and the activity that unlocks
/// it.
/// </summary>
public class UISociatyJumboModelDisplayView : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel PriceLabel;
    public UILabel ConditionLabel;
    public int CameraDepth = 5;
    public Vector3 CameraPos;
    public Vector3 CameraRot;
    public Action BackAction;
    public Action<GuildJeanMallGoods> ExchangeHandler;
    private GuildJeanMallGoods m_Data;

    public void ShowModelView(GuildJeanMallGoods data)
    {
        m_Data = data;
        SuitData suit = SuitdataDB.Instance.GetSuitData(data.PaperSuitId);
        // A suit id with no entry shows an empty name.
        NameLabel.text = suit != null ? suit.SuitName : string.Empty;
        PriceLabel.text = data.Price.ToString();
        ConditionLabel.text = data.RequiredLiveness.ToString();
        ConditionLabel.gameObject.SetActive(!data.IsUnlock);
        gameObject.SetActive(true);
        ModelDisplayCtrl.DisplayClothes(data.Items, CameraDepth, CameraPos, CameraRot);
    }

    public void HideModelView()
    {
        // The model display is hidden together with the panel.
        ModelDisplayCtrl.Hide();
        gameObject.SetActive(false);
    }

    public void OnClickBack()
    {
        GlobalFunc.InvokeDelegate(BackAction);
    }

    public void OnClickExchange()
    {
        if (ExchangeHandler != null)
        {
            ExchangeHandler(m_Data);
        }
    }
}
