/*
 * Holds the create-guild form: name and introduction inputs, badge and price, plus a badge picker
 * filled from a list of BadgeInfo. Button clicks only broadcast MsgSociaty messages. Handlers read
 * SociatyName and Insruction back from the inputs and get the chosen badge id through SaveBadge.
 * Badge controls are kept and reused between calls to ShowBadgeDesign.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creating a guild: its name, introduction and badge, and the price. The badge design panel
/// lists the badges to pick from.
/// </summary>
public class UISociatyCreateView : MonoBehaviour
{
    public GameObject CreatePanel;
    public GameObject BadgePanel;
    public UIInput NameInput;
    public UIInput InstructionInput;
    public UISprite BadgeSprite;
    public UILabel PriceLabel;
    public UIGrid BadgeGrid;
    public UISprite BadgePrefab;
    private List<UISprite> m_BadgeItems = new List<UISprite>();
    private List<BadgeInfo> m_Badges;
    /// <summary>
    /// The chosen badge id; 0 means none is chosen, and OnClickSaveBadge then sends nothing.
    /// </summary>
    private int m_SelectedBadge;

    public string BadgeName
    {
        set { BadgeSprite.spriteName = value; }
    }

    public string SociatyName
    {
        // Trimmed, so a name of only spaces reads as empty.
        get { return NameInput.value.Trim(); }
    }

    public string Insruction
    {
        get { return InstructionInput.value; }
    }

    public void ShowCreateInfo(int price)
    {
        gameObject.SetActive(true);
        CreatePanel.SetActive(true);
        BadgePanel.SetActive(false);
        PriceLabel.text = price.ToString();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ClearUIData()
    {
        NameInput.value = string.Empty;
        InstructionInput.value = string.Empty;
        m_SelectedBadge = 0;
    }

    public void ResetSociatyName()
    {
        NameInput.value = string.Empty;
    }

    public void ShowBadgeDesign(List<BadgeInfo> badges)
    {
        m_Badges = badges;
        BadgePanel.SetActive(true);
        for (int i = 0; i < badges.Count; ++i)
        {
            if (i >= m_BadgeItems.Count)
            {
                UISprite item = Instantiate(BadgePrefab);
                BadgeGrid.AddChild(item.transform);
                item.transform.localScale = Vector3.one;
                // Copied so each listener keeps its own index rather than the loop variable's
                // final value.
                int index = i;
                // Reads m_Badges at click time, so after a later ShowBadgeDesign the same control
                // selects whichever badge is now at its position.
                UIEventListener.Get(item.gameObject).onClick = go => SelectBadge(m_Badges[index].Id);
                m_BadgeItems.Add(item);
            }
            m_BadgeItems[i].spriteName = badges[i].SpriteName;
            m_BadgeItems[i].gameObject.SetActive(true);
        }
        for (int i = badges.Count; i < m_BadgeItems.Count; ++i)
        {
            m_BadgeItems[i].gameObject.SetActive(false);
        }
        BadgeGrid.Reposition();
    }

    public void SelectBadge(int badgeId)
    {
        m_SelectedBadge = badgeId;
        // Bounded by both lists. The chosen badge turns white and all others gray; an id not in
        // the list leaves every badge gray.
        for (int i = 0; i < m_Badges.Count && i < m_BadgeItems.Count; ++i)
        {
            m_BadgeItems[i].color = m_Badges[i].Id == badgeId ? Color.white : Color.gray;
        }
    }

    public void OnClickDesign()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.DesignBadge);
    }

    public void OnClickSaveBadge()
    {
        // Ids of 0 or below are not sent.
        if (m_SelectedBadge > 0)
        {
            Messenger<MsgSociaty>.Broadcast<int>(MsgSociaty.SaveBadge, m_SelectedBadge);
        }
    }

    public void OnClickCreate()
    {
        Messenger<MsgSociaty>.Broadcast(MsgSociaty.CreateSociaty);
    }
}
