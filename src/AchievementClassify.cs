/*
 * Shows one achievement category tile. Show stores the data and the click callback, loads the
 * "AchiIcon" atlas for both sprites, sets the progress text and the reward marker, and then
 * activates the tile. OnClassifyClick passes the tile itself back to that stored callback.
 */
using UnityEngine;
using System;

public class AchievementClassify : MonoBehaviour {

    public UISprite Icon;
    public UISprite Name;
    public UILabel Progress;
    public GameObject TipsSign;

    AchievementClassifyData data;
    Action<AchievementClassify> onClick;

    public AchievementClassifyData GetData
    {
        get { return data; }
    }

    public void Show(AchievementClassifyData data, string percent, bool showSign, Action<AchievementClassify> onClick)
    {
        this.data = data;
        this.onClick = onClick;
        if (data != null)
        {
            if (Icon && Name)
            {
                UIAtlas atlas = AtlasHolder.GetAtlas("AchiIcon");
                if (atlas != null)
                {
                    Icon.atlas = Name.atlas = atlas;
                    Icon.spriteName = data.IconName;
                    // The name sprite is chosen by the enum member name of Classify, not by the
                    // Name string field. The atlas therefore needs one sprite per enum name.
                    Name.spriteName = data.Classify.ToString();
                }
                else
                {
                    Logger.LogError("[Achievement] Load atlas failed the name is Achievement/AchiIcon");
                }
            }
            if (Progress)
            {
                Progress.text = percent;
            }

            if (TipsSign)
            {
                TipsSign.SetActive(showSign);
            }
            // The tile is activated even when the atlas failed to load, so it can show with old
            // sprites.
            gameObject.SetActive(true);
        }
        else
        {
            // With null data the tile is not activated. The null data and the callback are still
            // stored, so GetData returns null afterwards.
            Logger.LogError("AchievementClassifyData is null .");
        }
    }

    public void OnClassifyClick()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
}
