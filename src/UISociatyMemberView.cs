/*
 * Lists guild members in a scroll grid and shows the position-change menu for the chosen member.
 * Each item the grid fills is recorded once in m_Items, so SelectTarget can mark a member by role
 * id. Menu choices and item clicks leave through the MsgSociaty messenger. Menu buttons are
 * created on demand and kept, and the extras are hidden when a shorter menu follows.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The member list with the guild's head count, and the menu of position changes the player may
/// make on the chosen member.
/// </summary>
public class UISociatyMemberView : MonoBehaviour
{
    public GameObject InfoRoot;
    public UILabel MemberCountLabel;
    public UISociatyMemberItem ItemPrefab;
    public UIGrid ItemGrid;
    public UIScrollView ScrollView;
    public GameObject Menu;
    public UIGrid MenuGrid;
    public UIButton MenuButtonPrefab;
    private GridShowInfo<UISociatyMemberItem, MemberNetInfo> m_GridInfo;
    /// <summary>
    /// Every item the grid has filled, without duplicates. It may include items that are now
    /// inactive.
    /// </summary>
    private List<UISociatyMemberItem> m_Items = new List<UISociatyMemberItem>();
    private List<UIButton> m_MenuButtons = new List<UIButton>();

    /// <summary>
    /// True between Show and Hide.
    /// </summary>
    public bool IsShowing { get; private set; }

    public void Show(List<MemberNetInfo> members, SociatyNetInfo sociaty)
    {
        if (m_GridInfo == null)
        {
            m_GridInfo = new GridShowInfo<UISociatyMemberItem, MemberNetInfo>(ItemPrefab, ItemGrid, ScrollView);
            m_GridInfo.InitCallback = (item, info) =>
            {
                item.ShowItem(info);
                // Clears any mark left over from a member this item showed before.
                item.SetSelected(false);
                if (!m_Items.Contains(item))
                {
                    m_Items.Add(item);
                }
            };
        }
        IsShowing = true;
        gameObject.SetActive(true);
        ShowInfo(true);
        // Counts the list passed in, so 18 members with a MaxMember of 30 read "18/30".
        MemberCountLabel.text = string.Format("{0}/{1}", members.Count, sociaty.MaxMember);
        UI_CommonLogic.ShowScrollGrid(m_GridInfo, members);
    }

    public void Hide()
    {
        IsShowing = false;
        HideMenu();
        gameObject.SetActive(false);
    }

    public void ShowInfo(bool isShow)
    {
        InfoRoot.SetActive(isShow);
    }

    /// <summary>
    /// Marks the member's item and shows that member as if clicked.
    /// </summary>
    public void SelectTarget(ulong roleId)
    {
        foreach (UISociatyMemberItem item in m_Items)
        {
            // Skips inactive items, which may still hold an older member's InitData.
            bool selected = item.gameObject.activeSelf && item.InitData != null && item.InitData.RawInfo.roleId == roleId;
            item.SetSelected(selected);
            if (selected)
            {
                // Broadcasts ClickMemberItem as a real click would. If more than one active item
                // holds the id, each one is marked and broadcast.
                item.OnClickItem();
            }
        }
    }

    public void ShowMenu(List<SociatyMenu> menus)
    {
        Menu.SetActive(true);
        for (int i = 0; i < menus.Count; ++i)
        {
            // New buttons are made only when this menu is longer than any shown before.
            if (i >= m_MenuButtons.Count)
            {
                UIButton button = Instantiate(MenuButtonPrefab);
                MenuGrid.AddChild(button.transform);
                button.transform.localScale = Vector3.one;
                m_MenuButtons.Add(button);
            }
            SociatyMenu menu = menus[i];
            UIButton menuButton = m_MenuButtons[i];
            menuButton.GetComponentInChildren<UILabel>().text = menu.Name;
            // The handler is replaced on each call and captures this loop's menu entry, so a
            // reused button sends the current choice.
            UIEventListener.Get(menuButton.gameObject).onClick = go => Messenger<MsgSociaty>.Broadcast<SociatyMenu>(MsgSociaty.ChangePosition, menu);
            menuButton.gameObject.SetActive(true);
        }
        // Buttons past the current menu are kept but hidden.
        for (int i = menus.Count; i < m_MenuButtons.Count; ++i)
        {
            m_MenuButtons[i].gameObject.SetActive(false);
        }
        MenuGrid.Reposition();
    }

    public void HideMenu()
    {
        Menu.SetActive(false);
    }
}
