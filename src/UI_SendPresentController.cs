/*
 * Shows the gift sending UI in two steps: a select panel listing items, and a confirm panel for
 * the chosen item and count. ShowSelectPresentPanel hides the pooled item views, stores the
 * remaining send count and fills the list. Clicking an item stores it, fills the confirm widget
 * and swaps the panels. Confirm sends the item id and chosen count through the logic controller
 * and closes the whole UI. Cancel hides the confirm panel and asks the logic controller to reopen
 * the select panel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 赠送礼物的ui控制类
/// </summary>
public class UI_SendPresentController : MonoBehaviour
{
    #region variable
    [SerializeField]
    private SendPresentController m_LogicCtrl;
    [SerializeField]
    private GameObject m_SelectPanel;
    [SerializeField]
    private GameObject m_ConfirmPanel;

    [SerializeField]
    private UIScrollView m_ScorllView;
    [SerializeField]
    private UIGrid m_LayoutGrid;
    [SerializeField]
    private UILabel m_SendTimesLabel;
    [SerializeField]
    private UI_GameItemConfirm m_UIConfirm;
    [SerializeField]
    private UI_GameItem m_GameItemPrefab;

    /// <summary>
    /// Pool of item views where entry i shows items[i]; a new view is created only when the list
    /// grows past the pool.
    /// </summary>
    private List<UI_GameItem> m_GameItems = new List<UI_GameItem>();

    /// <summary>
    /// Remaining sends. This value is copied into the confirm widget's maximum when an item is
    /// chosen and checked on confirm.
    /// </summary>
    private int m_nCanSnedTimes;
    private ItemData m_CurSendItem;
    #endregion

    #region function
    public void ShowSelectPresentPanel(List<ItemData> items, int canSendTimes)
    {
        // Hiding every pooled view first keeps any views beyond the new list length hidden.
        HideAllItems();

        m_nCanSnedTimes = canSendTimes;
        TweenControlTips.ShowTweenControl(m_SelectPanel);
        UpdateSelectPanel(items);
    }

    public void ShowConfirmPanel()
    {
        // The confirm panel tweens in only after the select panel's hide tween has finished.
        TweenControlTips.HideTweenControl(m_SelectPanel, () =>
        {
            TweenControlTips.ShowTweenControl(m_ConfirmPanel);
        });

        m_SendTimesLabel.text = m_nCanSnedTimes.ToString();
    }

    public void UpdateSelectPanel(List<ItemData> items)
    {
        if (items == null)
        {
            Logger.LogError("Parameter items is null.");
            return;
        }

        ItemData item = null;
        UI_GameItem gameItem = null;

        for (int i = 0; i < items.Count; ++i)
        {
            item = items[i];

            // A null entry still uses index i, so the pooled view at that position is left as it
            // was (hidden after ShowSelectPresentPanel).
            if (item == null)
            {
                continue;
            }

            //记录格子对象
            if (m_GameItems.Count > i)
            {
                gameItem = m_GameItems[i];
            }
            else
            {
                // A new view is parented to the layout grid and its transform is reset, so it sits
                // in grid order.
                gameItem = Instantiate(m_GameItemPrefab) as UI_GameItem;

                if (gameItem != null)
                {
                    m_GameItems.Add(gameItem);
                    m_LayoutGrid.AddChild(gameItem.transform);
                    GlobalFunc.ResetTransform(gameItem.transform);
                }
            }

            //初始化格子
            if (gameItem != null)
            {
                // The source ItemData is passed as ClickParam, and OnItemClick casts it back.
                gameItem.InitItem(new SItemData()
                {
                    ItemName = item.name,
                    StarLevel = (int)item.level,
                    HoldCount = item.OnlineCount,
                    Atals = item.atlas,
                    ItemSpriteName = item.icoName,
                    ClickAction = OnItemClick,
                    ClickParam = item
                });
            }
        }

        // The grid is repositioned after all views are filled; then the panel is shown and
        // scrolled to the top.
        m_LayoutGrid.Reposition();
        m_SelectPanel.SetActive(true);
        m_ScorllView.ResetPosition();
    }

    /// <summary>
    /// Sets the count, the confirm widget's maximum and the label together, so all three match
    /// after the send count changes.
    /// </summary>
    public void UpdateConfirmPanel(int canSendTimes)
    {
        m_nCanSnedTimes = canSendTimes;
        m_UIConfirm.MaxSelectedCount = canSendTimes;
        m_SendTimesLabel.text = canSendTimes.ToString();
    }

    public void OnItemClick(object param)
    {
        // A param that is not an ItemData leaves m_CurSendItem null and the panels unchanged.
        m_CurSendItem = param as ItemData;

        if (m_CurSendItem != null)
        {
            m_UIConfirm.ResetItemAtals(m_CurSendItem.atlas);
            m_UIConfirm.InitItem(m_CurSendItem.name, m_CurSendItem.icoName, m_CurSendItem.OnlineCount);
            m_UIConfirm.MaxSelectedCount = m_nCanSnedTimes;

            ShowConfirmPanel();
        }
    }

    #region handle the event of button
    public void OnClickBlock()
    {
        TweenControlTips.HideTweenControl(m_ConfirmPanel);
        // The root object is deactivated only after the child TweenControl finishes hiding.
        TweenControlTips.HideTweenControl(transform.FindChild("TweenControl").gameObject, () => { gameObject.SetActive(false); });
    }

    public void OnClickToMall()
    {
        SceneManager.Instance.ShowScene(GameScene.Mall, new object[] { m_LogicCtrl.MallData });
    }

    public void OnClickBuySendTimes()
    {
        if (m_LogicCtrl != null)
        {
            TipsManager.Instance.ShowTips(TipsType.YesNo, string.Format(GameConstDB.Instance.GetConstByKey("BuySendTimesTips"),
                m_LogicCtrl.SendNeededMoney), m_LogicCtrl.BuySendTimes, null);
        }
        else
        {
            Logger.LogError("LogicCtrl is null.");
        }
    }

    public void OnClickCancel()
    {
        TweenControlTips.HideTweenControl(m_ConfirmPanel, () =>
        {
            m_LogicCtrl.ShowSelectPanel();
        });
    }


    public void OnClickConfirm()
    {
        if (m_CurSendItem != null)
        {
            // With no sends left, only a tip is shown; in either case the UI then closes through
            // OnClickBlock.
            if (m_nCanSnedTimes <= 0)
            {
                TipsManager.Instance.ShowTips(TipsType.Sure, GameConstDB.Instance.GetConstByKey("NoSendGiftTimes"));
            }
            else
            {
                m_LogicCtrl.SendToBoyFriend(m_CurSendItem.id, m_UIConfirm.SendCount);
            }
        }
        else
        {
            Logger.LogError("m_CurSendItem is null.");
        }

        OnClickBlock();
    }
    #endregion

    private void HideAllItems()
    {
        foreach (var item in m_GameItems)
        {
            item.gameObject.SetActive(false);
        }
    }
    #endregion
}
