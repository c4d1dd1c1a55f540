/*
 * Fills one feed row with a player name, a diamond reward and a diamond cost, formatting both
 * amounts with the same PlutusCatNumbShow template.
 */
using UnityEngine;
using Protocols;

public class ActivityPlutusCatItem : MonoBehaviour
{
    [SerializeField]
    private UILabel UserNameLab;
    [SerializeField]
    private UILabel CousumeNumlab;
    [SerializeField]
    private UILabel GetNumlab;

    private ActivityPlutusCatData PlutusCatData;

    /// <summary>
    /// Takes a row of the local table, which LoopContent uses when no server posts are queued.
    /// </summary>
    public void DisplayItemInfo(ActivityPlutusCatFalseData plutusCatData)
    {
        UserNameLab.text = plutusCatData.Name;
        GetNumlab.text = string.Format(GameConstDB.Instance.GetConstByKey("PlutusCatNumbShow"), plutusCatData.RewardDiamond.ToString());
        CousumeNumlab.text = string.Format(GameConstDB.Instance.GetConstByKey("PlutusCatNumbShow"), plutusCatData.ConsumeDiamond.ToString());

    }

    /// <summary>
    /// Takes a queued server post or the player's own draw result.
    /// </summary>
    public void SetItemInfo(PlutusCatPost plutusCatPost)
    {
        UserNameLab.text = plutusCatPost.RoleName;
        GetNumlab.text = string.Format(GameConstDB.Instance.GetConstByKey("PlutusCatNumbShow"), plutusCatPost.RewardDiamond.ToString());
        CousumeNumlab.text = string.Format(GameConstDB.Instance.GetConstByKey("PlutusCatNumbShow"), plutusCatPost.ConsumeDiamond.ToString());
    }
}
