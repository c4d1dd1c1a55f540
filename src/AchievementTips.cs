/*
 * Shows a tip panel in one of two layouts: a plain title-and-text view, or an achievement view
 * with a classify icon and a name sprite. It hides the panel again through a tween. Either Show
 * overload stores its callbacks, switches the other layout off, activates the panel and plays the
 * show tween on TweenObj. Close and OnAchiIconClick both run the hide tween, and only once it
 * finishes do they deactivate the panel and invoke their callback; with no TweenObj assigned,
 * neither does anything.
 */
using UnityEngine;
using System;

public class AchievementTips : MonoBehaviour
{
    public bool IsShowing
    {
        get { return this.gameObject.activeSelf; }
    }

    public UILabel SuitTitle;
    public UILabel SuitText;
    public GameObject TweenObj;
    public GameObject SuitObj;
    public GameObject AchiObj;
    public UILabel AchiTitle;
    public UISprite AchiIcon;
    public UISprite AchiName;
    /// <summary>
    /// Both Show overloads set this field, so Close runs whichever callback was stored last.
    /// </summary>
    private Action onClose;
    private AchievementData mAchiData;
    private Action<AchievementData> onAchiClick;

    public void Show(string title, string content, Action onClose)
    {
        // Turns the achievement layout off first so only the text layout shows; the text layout is
        // filled only when all three of its references are set.
        if (AchiObj)
            AchiObj.SetActive(false);

        this.onClose = onClose;
        if (SuitText && SuitTitle && SuitObj)
        {
            SuitTitle.text = title;
            SuitText.text = content;
            SuitObj.SetActive(true);
        }

        this.gameObject.SetActive(true);

        if (TweenObj)
        {
            TweenControlTips.ShowTweenControl(TweenObj);
        }
    }

    public void Show(AchievementData data, Action onClose, Action<AchievementData> onAchiClick)
    {
        mAchiData = data;
        this.onClose = onClose;
        this.onAchiClick = onAchiClick;
        if (SuitObj)
            SuitObj.SetActive(false);
        if (AchiObj && AchiTitle && AchiIcon && AchiName)
        {
            AchiTitle.text = data.Name;
            // The icon and name sprites come from the achievement's classify entry; when that
            // entry or the "AchiIcon" atlas is missing, the sprites keep what they showed before,
            // while the title is still updated.
            var classify = AchievementDB.Instance.GetClassifyData(data.Classify);
            if (classify != null)
            {
                var atlas = AtlasHolder.GetAtlas("AchiIcon");
                if (atlas)
                {
                    // Both sprites share one atlas; the name sprite is looked up by the classify
                    // value's ToString.
                    AchiIcon.atlas = AchiName.atlas = atlas;
                    AchiIcon.spriteName = classify.IconName;
                    AchiName.spriteName = classify.Classify.ToString();
                }
            }
            AchiObj.SetActive(true);
        }

        this.gameObject.SetActive(true);

        if (TweenObj)
        {
            TweenControlTips.ShowTweenControl(TweenObj);
        }
    }

    public void Close()
    {
        if (TweenObj)
        {
            TweenControlTips.HideTweenControl(TweenObj, () =>
                {
                    this.gameObject.SetActive(false);
                    if (onClose != null)
                        onClose();
                });
        }
    }

    public void OnAchiIconClick()
    {
        if (TweenObj)
        {
            TweenControlTips.HideTweenControl(TweenObj, () =>
            {
                // Unlike Close, this path passes the stored achievement data to onAchiClick and
                // does not call onClose.
                this.gameObject.SetActive(false);
                if (onAchiClick != null)
                    onAchiClick(mAchiData);
            });
        }
    }
}
