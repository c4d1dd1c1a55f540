/*
 * Fills a love-note row from PlayerPrefInfo: icon, name text with colour, and a new-item mark. The
 * transform is reset before activation. Null info logs an error and leaves the row unchanged.
 */
using UnityEngine;

public class UI_LoveNoteItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_BgSprite = null;
    [SerializeField]
    private UILabel m_NameLabel = null;
    [SerializeField]
    private UISprite m_NewItemMark = null;

    public void InitNoteItem(PlayerPrefInfo info, bool isNewItem)
    {
        if (info != null)
        {
            m_BgSprite.spriteName = info.IconName;
            m_BgSprite.MakePixelPerfect();

            m_NameLabel.supportEncoding = true;
            // Encoding is turned on so markup in the name is interpreted. A literal backslash-n in
            // the stored name becomes a real line break.
            m_NameLabel.text = info.InfoName.Replace("\\n", "\n");
            m_NameLabel.color = info.FontColor;

            GlobalFunc.ResetTransform(transform);
            gameObject.SetActive(true);
            m_NewItemMark.gameObject.SetActive(isNewItem);
        }
        else
        {
			Logger.LogError("Parameter is null.");
        }
    }
}
