/*
 * Opens the mall focused on an item requested from elsewhere. After the mall controller's own
 * InitAsync completes, it reads an ItemSourceInfo from the first argument. It then switches the
 * filter to the show type of the referenced item and marks the wanted item with its needed count.
 * Other lifecycle calls go to the controller unchanged.
 */
using System.Collections;

public class MallItemSourceDecorator : AbsModuleInOutDecorator
{
    public MallItemSourceDecorator()
    { }
    MallController mallCtrl;
    ItemSourceInfo srcInfo;
    public override void DecorateModule(IModuleInOutCtrl ctrl)
    {
        mallCtrl = ctrl as MallController;
        if (mallCtrl == null)
        {
            Logger.LogError("ctrl can't convert to MallController.");
        }
    }

    /// <summary>
    /// 异步打开模块
    /// </summary>
    public override IEnumerator InitAsync(object[] args)
    {
        yield return mallCtrl.StartCoroutine(mallCtrl.InitAsync(args));
        if (null == args || 0 == args.Length)
            yield break;
        srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
        int itemId = 0;
        int needCount = 0;
        // InternalSrcIds must hold exactly two values: the item id that picks the filter, and the
        // needed count. Otherwise both stay 0 and the lookup uses item id 0.
        if (null != srcInfo && 2 == srcInfo.InternalSrcIds.Length)
        {
            itemId = srcInfo.InternalSrcIds[0];
            needCount = srcInfo.InternalSrcIds[1];
        }
        else
        {
            Logger.LogError("MallSourceDecorator soure the  length is wrong  ,the length is " + (null == srcInfo ? 0 : srcInfo.InternalSrcIds.Length));
        }

        if (null != srcInfo)
        {
            var items = ItemDB.Instance.GetItemById(itemId);
            if (null != items)
            {
                var itemShow = ItemShowTypeDB.Instance.GetItemShowType(items.type);
                mallCtrl.ShowAndClickFilter(itemShow);
                // Marking uses srcInfo.ItemId, while the filter came from the item in
                // InternalSrcIds.
                mallCtrl.ShowAndMarkItem(srcInfo.ItemId, needCount);
            }
            else
            {
                Logger.LogError(string.Format(
                    "Can not find item {0} for Mall Source Decorator",
                    srcInfo.ItemId));
            }
        }
        else
        {
            Logger.LogError(string.Format("Source Info is Null"));
        }
    }

    /// <summary>
    /// 同步打开模块
    /// </summary>
    public override void InitSync(object[] args)
    {
        mallCtrl.InitSync(args);
    }

    /// <summary>
    /// 同步关闭模块
    /// </summary>
    public override void FinilizeSync()
    {
        mallCtrl.FinilizeSync();
    }

    /// <summary>
    /// 异步关闭模块
    /// </summary>
    public override IEnumerator FinilizeAsync()
    {
        yield return mallCtrl.StartCoroutine(mallCtrl.FinilizeAsync());
    }

}
