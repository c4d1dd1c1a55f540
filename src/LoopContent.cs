/*
 * Feeds ActivityPlutusCatCtrl's posts into a recycling NGUI list. Start fills the first rows, and
 * OnUpdateItem refills each row as the wrap content moves it. Each row takes the player's own
 * pending result if there is one, otherwise the next queued post, otherwise a local table entry. A
 * low queue triggers another list request.
 */
using UnityEngine;

public class LoopContent : UIWrapContent
{
    protected override void Start()
    {
        base.Start();
        onInitializeItem = OnUpdateItem;

        ActivityPlutusCatItem[] items = GetComponentsInChildren<ActivityPlutusCatItem>();

        // Queued posts are used only when there are more of them than rows; otherwise every row
        // comes from the table, wrapping once, so with 3 entries and 5 rows, rows 3 and 4 use
        // entries 0 and 1.
        if (ActivityPlutusCatCtrl.Instance.activityPlutusCatCashListDatas.Count > items.Length)
        {
            for (int i = 0; i < items.Length; ++i)
            {
                items[i].SetItemInfo(ActivityPlutusCatCtrl.Instance.ShowNumPlutusCatPost());
            }
        }
        else
        {
            for (int i = 0; i < items.Length; ++i)
            {
                if (i < SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>.Instance.ActivityPlutusCatFalseDatas.Count)
                {
                    items[i].DisplayItemInfo(SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>.Instance.ActivityPlutusCatFalseDatas[i]);
                }
                else
                {
                    items[i].DisplayItemInfo(SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>.Instance.ActivityPlutusCatFalseDatas[i - SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>.Instance.ActivityPlutusCatFalseDatas.Count]);
                }
            }
        }
    }

    void OnUpdateItem(GameObject go, int index,int realIndex)
    {
        // The own result is shown once and then cleared, so later rows take queued posts.
        if (ActivityPlutusCatCtrl.Instance.myPlutusCatData.RoleName != string.Empty)
        {
            go.GetComponent<ActivityPlutusCatItem>().SetItemInfo(ActivityPlutusCatCtrl.Instance.myPlutusCatData);
            ActivityPlutusCatCtrl.Instance.myPlutusCatData.RoleName = string.Empty;
        }
        else if (ActivityPlutusCatCtrl.Instance.activityPlutusCatCashListDatas.Count > 0)
        {
            Protocols.PlutusCatPost plutusCatPost = ActivityPlutusCatCtrl.Instance.ShowNumPlutusCatPost();
            go.GetComponent<ActivityPlutusCatItem>().SetItemInfo(plutusCatPost);
        }
        else
        {
            // Indexes past the table wrap by modulo: index 7 with 5 entries picks entry 2.
            int tempIndex = index < SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>.Instance.ActivityPlutusCatFalseDatas.Count ? index : index % SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>.Instance.ActivityPlutusCatFalseDatas.Count;        
            go.GetComponent<ActivityPlutusCatItem>().DisplayItemInfo(SingletonVirtualDataBase<ActivityPlutusCatFalseDataDB>.Instance.ActivityPlutusCatFalseDatas[tempIndex]);
        }

        // While fewer than 40 posts are queued, every recycled row sends a new list request.
        if (ActivityPlutusCatCtrl.Instance.activityPlutusCatCashListDatas.Count < 40)
        {
            ActivityPlutusCatCtrl.Instance.SendActivityPlutsCatListReq();
        }

    }

}
