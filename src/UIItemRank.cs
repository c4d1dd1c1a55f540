/*
 * Renders one leaderboard row with rank, name and score, plus a medal sprite for low rank numbers
 * and a distinct color for the player's own row. ShowSelfItem reuses ShowItem, then overrides the
 * color and, when the player is outside the list, the rank text.
 */
using UnityEngine;
using Protocols;

public class UIItemRank : MonoBehaviour
{
    [SerializeField]
    private UILabel rankLevelLabel;
    [SerializeField]
    private UISprite leadingMarkSprite;
    [SerializeField]
    private string leadingPrefix;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel scoreLabel;
    [SerializeField]
    private Color normalColor = Color.black;
    [SerializeField]
    private Color myInfoColor = Color.cyan;

    public void ShowItem(MiniRank data)
    {
        rankLevelLabel.text = data.rank.ToString();
        // Ranks 1 to 3 use the sprite named leadingPrefix plus the rank, so rank 2 gives
        // leadingPrefix + "2". A rank of 0 or below also passes this test.
        if (data.rank < 4)
        {//前三名
            leadingMarkSprite.spriteName = leadingPrefix + data.rank;
            leadingMarkSprite.enabled = true;
            leadingMarkSprite.MakePixelPerfect();
        }
        else
        {
            leadingMarkSprite.enabled = false;
        }
        nameLabel.text = data.name;
        scoreLabel.text = data.score.ToString();
        // Resets the color so that a reused row which last showed the player does not keep the
        // highlight.
        _SetFontColor(normalColor);
        gameObject.SetActive(true);
    }

    public void ShowSelfItem(MiniRank data, bool isOutRank)
    {
        ShowItem(data);
        _SetFontColor(myInfoColor);
        if (isOutRank)
        {
            // Replaces the numeric rank with the FuzzyRanking format filled with data.rank.
            // UIMiniGameRankCtrl sets that value to a percent before calling with isOutRank true.
            rankLevelLabel.text = string.Format(GameConstDB.Instance.GetConstByKey("FuzzyRanking"), data.rank);
        }
    }

    private void _SetFontColor(Color color)
    {
        rankLevelLabel.color = color;
        nameLabel.color = color;
        scoreLabel.color = color;
    }
}
