/*
 * Shows a sign-in activity's title and rules from the local activity table, one text row per
 * reward day from the server answer, then opens itself; a block click closes it.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

/// <summary>
/// The daily sign-in activity's rules and its rewards with their states.
/// </summary>
public class UIDailySignInDesView : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel ContentLabel;
    public UILabel RewardPrefab;
    public UIGrid RewardGrid;
    private List<UILabel> m_Rows = new List<UILabel>();

    public void ShowDailySignInDes(GetSignInRewardInfoRsp data, int activityId)
    {
        ActivityLocalData local = ActivityLocalDB.Instance.GetLocalDataById(activityId);
        // An unknown activity id leaves the title and rules empty.
        TitleLabel.text = local != null ? local.ActivityName : string.Empty;
        ContentLabel.text = local != null ? local.Content : string.Empty;
        List<string> texts = new List<string>();
        if (data != null)
        {
            // Sorting the keys makes rows run in day order whatever order the dictionary yields.
            List<int> days = new List<int>(data.SignInRewardDatas.Keys);
            days.Sort();
            foreach (int day in days)
            {
                SignInRewardData reward = data.SignInRewardDatas[day];
                ItemData item = reward.Type == RewardType.Item ? ItemDB.Instance.GetItemById(reward.Value) : null;
                string name = item != null ? item.name : reward.Type.ToString();
                // Items show their own name and Count; other kinds show the type name with Value
                // as the amount, so a Value of 50 reads x50.
                int count = reward.Type == RewardType.Item ? reward.Count : reward.Value;
                texts.Add(string.Format("{0} {1}x{2} {3}", day, name, count, reward.State));
            }
        }
        UILabelRows.Show(RewardPrefab, RewardGrid, m_Rows, texts, null);
        gameObject.SetActive(true);
    }

    public void OnClickBlock()
    {
        gameObject.SetActive(false);
    }
}
