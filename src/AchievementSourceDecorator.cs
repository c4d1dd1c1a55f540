/*
 * Sits between a module caller and AchievementController: DecorateModule binds the controller,
 * InitAsync turns an item source into the controller's init arguments, and the other steps pass
 * straight through to it. DecorateModule has to run first, since every other step uses mCtrl.
 */
using System.Collections;

/// <summary>
/// Opens the achievements on the achievement an item comes from (the source's first internal id).
/// </summary>
public class AchievementSourceDecorator : AbsModuleInOutDecorator
{
    private AchievementController mCtrl;

    public override void DecorateModule(IModuleInOutCtrl ctrl)
    {
        mCtrl = ctrl as AchievementController;
        if (null == mCtrl)
            Logger.LogError("AchievementController is null .");
    }

    public override IEnumerator InitAsync(object[] args)
    {
        var srcInfo = GlobalFunc.ArgsParse<ItemSourceInfo>(0, args);
        AchievementData data = null;
        if (null != srcInfo && srcInfo.InternalSrcIds.Length > 0)
        {
            data = AchievementDB.Instance.GetAchievement(srcInfo.InternalSrcIds[0]);
        }
        // With no source info, or a source with no internal ids, the controller is started with no
        // arguments.
        object[] ctrlArgs = null != data ? new object[] { data } : new object[0];
        // Runs the controller's init on the controller's own coroutine and waits for it to finish.
        yield return mCtrl.StartCoroutine(mCtrl.InitAsync(ctrlArgs));
    }

    public override void InitSync(object[] args)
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
