/*
 * Wraps a TreasureBoxMallCtrl so it can be opened from an item-source link, and DecorateModule
 * must run first to store that controller. InitAsync reads an ItemSourceInfo from the first
 * argument and swaps in the first internal source id, or drops all arguments when there is none.
 * It then runs the controller's own InitAsync and afterwards selects the filter for the item's
 * show type and marks the item with a needed count. The sync and finalize methods forward directly
 * to the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureBoxMallDecorator : AbsModuleInOutDecorator 
{
    TreasureBoxMallCtrl mCtrl;
    ItemSourceInfo srcInfo;

    public TreasureBoxMallDecorator()
    {
    }

    public override void DecorateModule(IModuleInOutCtrl ctrl)
    {
        // The as cast leaves mCtrl null when ctrl is of another type.
        mCtrl = ctrl as TreasureBoxMallCtrl;
    }

    public override IEnumerator InitAsync(params object[] args)
    {
        if (null == args || 0 == args.Length)
        {
            yield break;
        }

        //把宝箱的itemSrcInfo给解析出来 然后将要传给 宝箱的itemId 解析出来 然后 进入 宝箱商城模块 进行调用
        srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
        if (srcInfo.InternalSrcIds.Length > 0)
        {
            // The args array is changed in place, so the caller's array also sees the source id.
            args[0] = srcInfo.InternalSrcIds[0];
        }
        else
        {
            args = null;
        }

        yield return mCtrl.StartCoroutine(mCtrl.InitAsync(args));
        int itemId = 0;
        int needCount=0;
        itemId = srcInfo.ItemId;
        // The needed count is read only when there are exactly two internal ids, and the second
        // one is the count. Otherwise it stays 0 and an error is logged.
        if (srcInfo != null&&srcInfo.InternalSrcIds.Length==2)
        {
            needCount = srcInfo.InternalSrcIds[1];
        }
        else
        {
            Logger.LogError("MallSourceDecorator soure the  length is wrong  ,the length is "+srcInfo.InternalSrcIds.Length);
        }

        // 如果正常获取到 srcInfo , 则根据 物品 类型对 属性 进行筛选 , 同时 标记 相应 物品 
        if (srcInfo != null)
        {       
            ItemData itemData = ItemDB.Instance.GetItemById(itemId);
            if (itemData != null)
            {
                // The item's type selects the show-type filter before the item is marked, so the
                // marked item lies in the shown list.
                ItemShowType showType = ItemShowTypeDB.Instance.GetItemShowType(itemData.type);
                mCtrl.ShowAndClickFilter(showType);
                mCtrl.ShowAndMarkItem(srcInfo.ItemId, needCount);
            }
            else
            {
                Logger.LogError(string.Format("Can not find item {0} for Mall Source Decorator", srcInfo.ItemId));
            }
        }
        else
        {

            Logger.LogError(string.Format("Source Info is Null"));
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
