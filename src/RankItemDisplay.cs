/*
 * Fills one leaderboard row with a rank badge or number, a name, a count and a VIP mark. The four
 * public overloads adapt level fall entries, select clothes entries and the player's own info into
 * the same int-based Init. The self-info overloads take the name and VIP grade from the main actor
 * rather than from the data.
 */
using UnityEngine;

public class RankItemDisplay : MonoBehaviour
{

    #region Serialize

    [SerializeField]
    private UISprite RankIcon;
    [SerializeField]
    private UILabel RankNum;
    [SerializeField]
    private UILabel GamerName;
    [SerializeField]
    private UILabel CollectionNum;
    [SerializeField]
    private VipNumberDisplayCtrl VipCtrl;
    #endregion


    private const string numbOne = "paiming-1";
    private const string numbTwo = "paiming-2";
    private const string numbThree = "paiming-3";

    public void Init(LevelFallPlayerInfo data)
    {
        if (data != null)
        {
            // Reads the name, count and VIP grade from the wrapped playerInfo, not from the fields
            // inherited by LevelFallPlayerInfo.
            Init(data.Rank,data.playerInfo.Name,data.playerInfo.ItemCount,data.playerInfo.VipGrade);
        }
    }

    /// <summary>
    /// Unlike the list-entry overloads, there is no null check here, so data must not be null.
    /// </summary>
    public void Init(Protocols.LevelFallSelfInfo data)
    {
        Init(data.Rank,GameMainController.Instance.MainActorAttr.Name,
            data.ItemCount, GameMainController.Instance.MainActorAttr.VIPGrade);
    }

    public void Init(SelectClothesRankInfo info)
    {
        if (info != null)
        {
            Init(info.Rank,info.playerInfo.Name,info.playerInfo.RightCount,info.playerInfo.VipGrade);
        }
    }

    public void Init(Protocols.SelectClothesSelfInfo info)
    {
        Init(info.Rank,GameMainController.Instance.MainActorAttr.Name,
            info.RightCount,GameMainController.Instance.MainActorAttr.VIPGrade);
    }

    void SetRankIcon(int Rank)
    {
        // The default is the number label shown and the icon hidden; the checks below override
        // this.
        RankIcon.gameObject.SetActive(false);
        RankNum.text = Rank.ToString();
        RankNum.gameObject.SetActive(true);
        // Rank 0 means not ranked and shows configured text instead of "0". Ranks 1 to 3 swap the
        // label for a sprite: rank 2 shows "paiming-2" and hides the number, while rank 4 keeps
        // the text "4".
        if (Rank == 0)
        {
            RankIcon.gameObject.SetActive(false);
            RankNum.text = GameConstDB.Instance.GetConstByKey("NotUpRank");
        }
        if (Rank == 1)
        {
            RankIcon.spriteName = numbOne;
            RankIcon.gameObject.SetActive(true);
            RankNum.gameObject.SetActive(false);
        }
        if (Rank == 2)
        {
            RankIcon.spriteName = numbTwo;
            RankIcon.gameObject.SetActive(true);
            RankNum.gameObject.SetActive(false);
        }
        if (Rank == 3)
        {
            RankIcon.spriteName = numbThree;
            RankIcon.gameObject.SetActive(true);
            RankNum.gameObject.SetActive(false);

        }
    }

    public void Init(int rank,string name, int count,int vipGrade)
    {
        SetRankIcon(rank);
        GamerName.text = name;
        CollectionNum.text = count.ToString();
        // A grade of 0 hides the VIP display; any other grade is passed to ShowNumber.
        if (vipGrade == 0)
        {
            VipCtrl.gameObject.SetActive(false);
        }
        else
        {
            VipCtrl.ShowNumber(vipGrade);
        }
    }

}//end class
