/*
 * Fills the tile from one item's data and keeps that data for the click.
 */
using UnityEngine;

/// <summary>
/// One item tile: icon, name, stars and the count held; a click hands ClickParam to ClickAction.
/// </summary>
public class UI_GameItem : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel NameLabel;
    public UILabel CountLabel;
    public UISprite[] Stars;
    private SItemData m_Data;

    public void InitItem(SItemData data)
    {
        m_Data = data;
        // A null atlas leaves the sprite's current atlas.
        if (data.Atals != null)
        {
            IconSprite.atlas = data.Atals;
        }
        IconSprite.spriteName = data.ItemSpriteName;
        NameLabel.text = data.ItemName;
        CountLabel.text = data.HoldCount.ToString();
        // The count shows only above zero.
        CountLabel.gameObject.SetActive(data.HoldCount > 0);
        for (int i = 0; i < Stars.Length; ++i)
        {
            // The first StarLevel stars show: star level 2 with five stars shows two and hides the
            // other three.
            Stars[i].gameObject.SetActive(i < data.StarLevel);
        }
        gameObject.SetActive(true);
    }

    public void OnClickItem()
    {
        if (m_Data.ClickAction != null)
        {
            m_Data.ClickAction(m_Data.ClickParam);
        }
    }
}
