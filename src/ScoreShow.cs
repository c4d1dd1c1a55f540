/*
 * Builds a floating score from one sprite per character, moves it from a source transform to a
 * destination with a TweenTransform, and destroys itself when the tween ends. CreateScore
 * instantiates the prefab under the source's parent and calls show. show picks a sprite for each
 * character, lays the sprites out in the grid and starts the tween. ShowTitle places the title
 * from the grid's child count at the moment it is called.
 */
using UnityEngine;

public class ScoreShow : MonoBehaviour
{
    public string Positive;
    public string Negative;
    public string PositiveColor;
    public string NegativeColor;
    public string NormalColor;

    public UISprite Template;
    public UIGrid Grid;

    public int score = 0;
    public bool hassign = false;

    public UILabel TitleLabel;

    public void ShowTitle(string title)
    {
        TitleLabel.text = title;
        // Shifts the title left by half the grid's width; 3 digits with cellWidth 40 put it at x =
        // -60.
        TitleLabel.transform.localPosition = new Vector3(-Grid.GetChildList().Count * Grid.cellWidth * 0.5f, 0, 0);
        TitleLabel.enabled = true;
    }

    /// <summary>
    /// 创建新的积分动画对象
    /// </summary>
    public static ScoreShow CreateScore(ScoreShow prefab, int score, bool hasSign, 
        Transform srcTrans, Transform dstTrans,
        float duration, EventDelegate.Callback onFinish = null)
    {
        // Returns null without instantiating when the prefab or either transform fails the check.
        if (!GlobalFunc.CheckField("ScoreShow.CreateScore", prefab, srcTrans, dstTrans))
        {
            return null;
        }

        var go = Object.Instantiate(prefab) as ScoreShow;
        if (go != null)
        {
            go.transform.parent = srcTrans.parent;
            // Setting parent keeps the world transform, so local scale is reset to the prefab's
            // value under the new parent.
            go.transform.localScale = prefab.transform.localScale;
            go.show(score, hasSign, srcTrans, dstTrans, duration, onFinish);
        }
        else
        {
            Logger.LogError("prefab's instance can't convert to ScoreShow.");
        }
        return go;
    }

    /// <summary>
    /// 设置显示的内容
    /// </summary>
    public void show(int score, bool hasSign, Transform startPos, Transform endPos, float duration, 
        EventDelegate.Callback onFinish = null)
    {
        TitleLabel.enabled = false;
        
        bool isPositive = false;
        string showStr = string.Empty;

        // With a sign, zero counts as positive: 5 gives "+5", -5 gives "-5", 0 gives "+0". Without
        // a sign the absolute value is shown, so -5 gives "5".
        if (hasSign)
        {
            isPositive = score < 0 ? false : true;
            showStr = !isPositive ? score.ToString() : "+" + score;
        }
        else
        {
            showStr = Mathf.Abs(score).ToString();
        }

        // Each character becomes a cloned sprite whose name is a prefix followed by that
        // character.
        for (int i = 0; i < showStr.Length; i++)
        {
            if (Template)
            {
                var go = Object.Instantiate(Template) as UISprite;

                // With a sign, the first character is the sign and uses the whole Positive or
                // Negative name; later digits use that sign's colour prefix. For example, -12
                // gives Negative, NegativeColor+"1", NegativeColor+"2".
                if (i == 0)
                {
                    if (hasSign)
                    {
                        go.spriteName = !isPositive ? Negative : Positive;
                    }
                    else
                    {
                        go.spriteName = NormalColor + showStr[i];
                    }
                }
                else
                {
                    if (hasSign)
                    {
                        string color = !isPositive ? NegativeColor : PositiveColor;
                        go.spriteName = color + showStr[i];
                    }
                    else
                    {
                        go.spriteName = NormalColor + showStr[i];
                    }
                }

                if (Grid)
                {
                    Grid.AddChild(go.transform);
                    go.transform.ResetTransform();
                }
            }
        }

        // hide the Template
        if (Template)
        {
            Template.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);

        if (Grid)
        {
            Grid.Reposition();
        }

        TweenTransform tweenTransform = GetComponent<TweenTransform>();
        tweenTransform.from = startPos;
        tweenTransform.to = endPos;
        tweenTransform.duration = duration;
        // The caller's callback is registered ahead of OnShowFinish, which destroys this object.
        if (onFinish != null)
        {
            tweenTransform.AddOnFinished(onFinish);
        }

        // Resetting before PlayForward makes the tween restart from its start, even if it has
        // played before.
        tweenTransform.ResetToBeginning();
        tweenTransform.PlayForward();
        tweenTransform.AddOnFinished(OnShowFinish);
    }

    void OnShowFinish()
    {
        Object.Destroy(gameObject);
    }
}
