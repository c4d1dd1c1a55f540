/*
 * Lists the shop's suits as label rows, one per goods entry in the order given, and greys out
 * those not yet unlocked. A click on a row passes that row's goods to ShowViewAction. The back
 * button calls BackHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guild's suit shop: one row per suit with its price; a click opens the suit's model.
/// </summary>
public class UISociatyJumpleCourtView : MonoBehaviour
{
    public UILabel SuitPrefab;
    public UIGrid SuitGrid;
    public Action BackHandler;
    public Action<GuildJeanMallGoods> ShowViewAction;
    private List<UILabel> m_Rows = new List<UILabel>();
    private List<GuildJeanMallGoods> m_Datas = new List<GuildJeanMallGoods>();

    public void UpdatePageData(List<GuildJeanMallGoods> datas)
    {
        m_Datas = datas;
        List<string> texts = new List<string>();
        foreach (GuildJeanMallGoods goods in datas)
        {
            SuitData suit = SuitdataDB.Instance.GetSuitData(goods.PaperSuitId);
            // Falls back to the suit id when SuitdataDB has no entry, so id 1203 at price 500
            // reads "1203 500".
            texts.Add(string.Format("{0} {1}", suit != null ? suit.SuitName : goods.PaperSuitId.ToString(), goods.Price));
        }
        UILabelRows.Show(SuitPrefab, SuitGrid, m_Rows, texts, index =>
        {
            if (ShowViewAction != null)
            {
                // The index is looked up in m_Datas at click time, so clicks follow the latest
                // list passed in.
                ShowViewAction(m_Datas[index]);
            }
        });
        for (int i = 0; i < datas.Count; ++i)
        {
            // Relies on m_Rows holding a row for each entry once the call above returns.
            m_Rows[i].color = datas[i].IsUnlock ? Color.white : Color.gray;
        }
    }

    public void ShowJumpCourtView()
    {
        gameObject.SetActive(true);
    }

    public void HideJumboCourt()
    {
        gameObject.SetActive(false);
    }

    public void OnClickBack()
    {
        GlobalFunc.InvokeDelegate(BackHandler);
    }
}
