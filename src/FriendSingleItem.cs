/*
 * Fills one friend row's rank, name and score labels from a FriendRankInfo, skipping any
 * unassigned label, and then activates the row; the Icon sprite is left unchanged.
 */
using UnityEngine;
using Protocols;

public class FriendSingleItem : MonoBehaviour
{
    public UILabel Rank;
    public UISprite Icon;
    public UILabel Name;
    public UILabel Point;


    public void Show(FriendRankInfo data)
    {
        if (Rank)
        {
            Rank.text = data.rank.ToString();
        }
        if (Name)
        {
            Name.text = data.name;
        }
        if (Point)
        {
            Point.text = data.score.ToString();
        }
        gameObject.SetActive(true);
    }
}
