/*
 * Holds the per-system subclasses of RuntimeSceneData. Each constructor passes scene and isRestore
 * to the base, and any fields a subclass adds are public values its system fills before it is
 * left. SceneManager.GetRuntimeSceneData<T> hands an entry back only when it is of type T, so a
 * system reads its state through its own subclass.
 */
using System.Collections.Generic;
using Protocols;

/// <summary>
/// What each system saves with SceneManager.SaveSystemData to restore itself when the player
/// comes back to it.
/// </summary>
public class BagRuntimeSceneData : RuntimeSceneData
{
    /// <summary>
    /// Default is the enum's zero value, so a new instance has it until JumpType is set.
    /// </summary>
    public enum BagJumpType
    {
        Default,
        Pk2Bag,
        Scenario2Bag,
        SociatyMap2Bag,
    }

    public BagJumpType JumpType;
    public ItemShowType ShowType;
    public EnterPkRsp PKData;
    public int LevelId;
    /// <summary>
    /// Has no initializer, so it stays null until the saving system assigns a dictionary.
    /// </summary>
    public Dictionary<ItemType, FittingItemInfo> CurrentCloths;

    public BagRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class ClothColourationRuntimeSceneData : RuntimeSceneData
{
    public ItemShowType ShowType;
    public int ShowItem;
    public int mScheme;
    public int matereialScheme;

    public ClothColourationRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class ClothManufactureRuntimeSceneData : RuntimeSceneData
{
    public ItemShowType ShowType;
    public int ShowItem;

    public ClothManufactureRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class EvolutionRuntimeSceneData : RuntimeSceneData
{
    public ItemShowType ShowType;
    public int ShowItem;
    /// <summary>
    /// CurShowLevel and the other numeric fields start at zero when left unset.
    /// </summary>
    public int CurShowLevel;
    public bool IsUsedItem;

    public EvolutionRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class FriendsRuntimeSceneData : RuntimeSceneData
{
    public ulong RoleId;
    public FriendsView View;

    public FriendsRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

/// <summary>
/// Grade, Hall, Mall and Match add no fields; their type alone lets GetRuntimeSceneData&lt;T&gt;
/// match a saved entry.
/// </summary>
public class GradeRuntimeSceneData : RuntimeSceneData
{
    public GradeRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class HallRuntimeSceneData : RuntimeSceneData
{
    public HallRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class MallRuntimeSceneData : RuntimeSceneData
{
    public MallRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class MapRuntimeSceneData : RuntimeSceneData
{
    public int ChapterId;
    public int LevelId;
    public EDifficulty Difficulty;
    public bool ShowSuit;

    public MapRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class MatchRuntimeSceneData : RuntimeSceneData
{
    public MatchRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class SociatyRuntimeSceneData : RuntimeSceneData
{
    /// <summary>
    /// Stores a value of SociatyCtrl's own nested enum, so this class depends on that controller
    /// type.
    /// </summary>
    public SociatyCtrl.SociatyScene LastSaveScene;

    public SociatyRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}

public class TreasureBoxRuntimeSceneData : RuntimeSceneData
{
    public int WishType;

    public TreasureBoxRuntimeSceneData(GameScene scene, bool isRestore) : base(scene, isRestore) { }
}
