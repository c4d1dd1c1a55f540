using System.Collections;

/// <summary>
/// Loads and keeps the tables that publish their Instance in Awake, so that Instance is set before
/// anyone reads it: first those the start and login screens need, then those of the game.
/// </summary>
public static class GameAssetInit
{
    static readonly GameDB[] StartDBs =
    {
        GameDB.GameConstDB,
        GameDB.ConstValueDB,
        GameDB.LoadingTipsDB,
    };

    static readonly GameDB[] InGameDBs =
    {
        GameDB.ItemDB,
        GameDB.ItemShowTypeDB,
        GameDB.SuitDataDB,
        GameDB.SystemUnlockDB,
        GameDB.UiInfoDB,
        GameDB.SourceDB,
        GameDB.StaminaDB,
        GameDB.RoleFactoryDB,
        GameDB.MotionDB,
        GameDB.MapDB,
        GameDB.AchievementDB,
        GameDB.CommentDB,
        GameDB.BackpackAttrDB,
        GameDB.PKLevelDB,
        GameDB.DependDB,
        GameDB.ClothEffectDB,
        GameDB.ManufactureEffectDB,
        GameDB.ManufactureEvolutionDB,
        GameDB.LevelProgressDB,
        GameDB.SendGiftDB,
        GameDB.BuyGoldCostDB,
        GameDB.VipDailyGiftDB,
        GameDB.ActivitySuitExchangeDB,
        GameDB.LevelFallCandyDB,
        GameDB.LevelTimesRewardDB,
        GameDB.QuestDB,
    };

    public static IEnumerator TryLoadStartAssets()
    {
        return LoadDBs(StartDBs);
    }

    public static IEnumerator LoadInGameAssets()
    {
        return LoadDBs(InGameDBs);
    }

    static IEnumerator LoadDBs(GameDB[] dbs)
    {
        foreach (GameDB db in dbs)
        {
            IEnumerator itor = DatabaseMgr.LoadAndKeepDBAsync(db);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }
}
