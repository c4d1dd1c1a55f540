/*
 * Fills a style badge from ItemDB: the background sprite name is the prefix plus the style's color
 * in lower case, and the label takes the style's name and text color.
 */
using UnityEngine;

public class UI_StyleShow : MonoBehaviour
{
    public UISprite Background;
    public UILabel Name;

    public string PreStyleBKName = "icon-shuxin";
    
    public void Show(int styleIndex)
    {
        StyleData sd = ItemDB.Instance.GetStyleDataByTypeIndex(styleIndex);
        if (sd != null)
        {
            if (Background)
            {
                Background.spriteName = PreStyleBKName + sd.color.ToString().ToLower();
            }
            if (Name)
            {
                Name.text = sd.name;
                Name.color = sd.textColor;
            }
        }
    }
}
