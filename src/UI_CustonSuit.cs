/*
 * Shows one slot in a suit list and opens the dressing scene when it is clicked. ShowSuit shows
 * either a customised suit's name and main item icon or a numbered default title, and shows a VIP
 * lock label when the player's level is too low. OnItemClick refuses locked suits. Otherwise it
 * sends an EnterDress statistics request, saves the hall state and opens the Bag scene with the
 * stored suit data.
 */
using UnityEngine;

public class UI_CustonSuit : MonoBehaviour
{
    public UILabel SuitName;
    public UISprite SuitIcon;
    public UILabel Unlock;
    
    private SuitData mData;
    private int mVipLevel;

    public void ShowSuit(SuitData data, int playerVipLevel, int index)
    {
        mVipLevel = playerVipLevel;

        // With null data, only the default title is drawn; mData keeps its previous value and the
        // object is not activated here.
        if (data != null)
        {
            mData = data;
            if (SuitName && SuitIcon)
            {
                // A suit counts as customised when its SuitIds list holds at least one entry.
                if (IsCustomed(data))
                {
                    SuitName.SetText(data.SuitName);
                    ItemData mainItem = data.MainItem;
                    if (mainItem != null)
                    {
                        SuitIcon.atlas = mainItem.atlas;
                        SuitIcon.spriteName = mainItem.icoName;
                        SuitIcon.enabled = true;
                    }
                }
                else
                {
                    // The slot index is appended to the default title, for example the title
                    // followed by 2.
                    SuitName.SetText(GameConstDB.Instance.GetConstByKey("mysuitTitle") + index);
                    SuitIcon.enabled = false;
                }
            }
            if (Unlock)
            {
                // Example: UnlockLevel 3 with VIP 2 shows the lock text, while VIP 3 or higher
                // hides it.
                if (data.UnlockLevel <= playerVipLevel)
                {
                    Unlock.enabled = false;
                }
                else
                {
                    Unlock.SetText(string.Format(GameConstDB.Instance.GetConstByKey("VIPUnlock"), data.UnlockLevel));
                    Unlock.enabled = true;
                }
            }

            gameObject.SetActive(true);
        }
        else
        {
            if (SuitName && SuitIcon)
            {
                SuitName.SetText(GameConstDB.Instance.GetConstByKey("mysuitTitle") + index);
                SuitIcon.enabled = false;
            }
        }
    }

    private bool IsCustomed(SuitData data)
    {
        return data.SuitIds.Count != 0;
    }

    public void OnItemClick()
    {
        if(mData != null)
        {
            // Uses the same rule as the lock label, so a slot that shows the lock also refuses the
            // click.
            if (mVipLevel < mData.UnlockLevel)
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("ActivityLocked"));
                return;
            }
            // 统计数值
            HallCtrlVertical ctrl = SceneManager.Instance.CurSystemCtrl as HallCtrlVertical;
            Protocols.AllStatisticsReq proto = new Protocols.AllStatisticsReq();
            proto.request = Protocols.AllStatistics.EnterDress;
            proto.level = GameMainController.Instance.MainActorAttr.Level;
            NetworkLogic.SendProto(proto, false);

            // The hall state is saved before the scene switches to Bag.
            ctrl.SaveSystemInfo(false);
            SceneManager.Instance.ShowScene(GameScene.Bag, mData);            
        }
    }
}
