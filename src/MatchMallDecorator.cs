/*
 * Wraps a MatchMallController so that opening the mall from an item source also highlights the
 * needed item. InitAsync first runs the controller's own InitAsync. If the first argument parses
 * as an ItemSourceInfo, it then shows and clicks the filter for the item's show type and marks the
 * item with the needed count. The other lifecycle calls pass straight to the controller.
 * DecorateModule must run first, because it sets mCtrl.
 */
using System.Collections;

public class MatchMallDecorator : AbsModuleInOutDecorator
{
    MatchMallController mCtrl;

    public override void DecorateModule(IModuleInOutCtrl ctrl)
    {
        mCtrl = ctrl as MatchMallController;
    }

    public override IEnumerator InitAsync(params object[] args)
    {
        yield return mCtrl.StartCoroutine(mCtrl.InitAsync(args));

        ItemSourceInfo srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
        if (srcInfo != null)
        {
            srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
            int itemId = 0, needCount = 0;
            // Only a two-element id array is read, as item id then needed count; otherwise both
            // stay 0 and the lookup below uses id 0.
            if (srcInfo.InternalSrcIds.Length == 2)
            {
                itemId = srcInfo.InternalSrcIds[0];
                needCount = srcInfo.InternalSrcIds[1];
            }
            ItemData itemData = ItemDB.Instance.GetItemById(itemId);
            if (itemData != null)
            {
                ItemShowType showType = ItemShowTypeDB.Instance.GetItemShowType(itemData.type);
                mCtrl.ShowAndClickFilter(showType);
                mCtrl.ShowAndMarkItem(srcInfo.ItemId, needCount);
            }
        }
    }

    public override void InitSync(params object[] args)
    {
        mCtrl.InitSync(args);
    }

    public override void FinilizeSync()
    {
        mCtrl.FinilizeSync();
    }

    public override IEnumerator FinilizeAsync()
    {
        yield return mCtrl.StartCoroutine(mCtrl.FinilizeAsync());
    }
}
