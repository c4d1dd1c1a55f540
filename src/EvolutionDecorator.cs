/*
 * Adapts ClothEvolutionController to the module open and close lifecycle by forwarding each call
 * to it. Asynchronous opening first waits for the controller's own InitAsync. Then, when the first
 * argument is an ItemSourceInfo whose item exists, it shows that item's source under the item's
 * show type.
 */
using System.Collections;


public class EvolutionDecorator : AbsModuleInOutDecorator
{
    private ClothEvolutionController mCtrl;

    public EvolutionDecorator()
    { }
    public override void DecorateModule(IModuleInOutCtrl ctrl)
    {
        // A wrong controller type is only logged, and mCtrl stays null.
        mCtrl = ctrl as ClothEvolutionController;
        if (null == mCtrl)
            Logger.LogError("ClothEvolutionController is null .");
    }

    /// <summary>
    /// 异步打开模块
    /// </summary>
    public override IEnumerator InitAsync(object[] args)
    {
        yield return mCtrl.StartCoroutine(mCtrl.InitAsync(args));
        var srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
        if (null != srcInfo)
        {
            var items = ItemDB.Instance.GetItemById(srcInfo.ItemId);
            if (null != items)
            {
                var itemShow = ItemShowTypeDB.Instance.GetItemShowType(items.type);
                mCtrl.ShowItemSource(itemShow, items.id);
            }
        }
    }

    /// <summary>
    /// 同步打开模块
    /// </summary>
    public override void InitSync(object[] args)
    {
        mCtrl.InitSync(args);
    }

    /// <summary>
    /// 同步关闭模块
    /// </summary>
    public override void FinilizeSync()
    {
        mCtrl.FinilizeSync();
    }

    /// <summary>
    /// 异步关闭模块
    /// </summary>
    public override IEnumerator FinilizeAsync()
    {
        yield return mCtrl.StartCoroutine(mCtrl.FinilizeAsync());
    }

}
