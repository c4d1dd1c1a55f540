/*
 * Plain value types that carry game data: rewards and ranks, role and asset references, item
 * display, unlock progress, scenario state and treasure items. Because they are structs, assigning
 * one copies its fields. Its list, array, delegate and object-reference fields, however, still
 * point at the same objects, so changing a list through a copy changes the original's list too. In
 * a default instance every reference field is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct MemberActAward
{
    /// <summary>
    /// Until these lists are assigned they are null rather than empty, so enumerating them on a
    /// default instance throws.
    /// </summary>
    public List<Protocols.RewardItem> ActRewards;
    public List<Protocols.RewardItem> RankRewards;
    public List<MemberNetInfo> TopRanks;
    public MemberNetInfo MyInfo;
}

[Serializable]
public struct PlayerRoleData
{
    public string name;
    public int roleID;
    public string spriteName;
}

[Serializable]
public struct SAssetBundle
{
    public ResourcesType ResType;
    public string ResName;
}

public struct SDateAreaInfo
{
    public EObjectLockState LockState;
    public int StoryPersent;
    public DateAreaInfo StaticData;
    /// <summary>
    /// Marked Obsolete, so every use of this field compiles with a warning.
    /// </summary>
    [Obsolete]
    public Transform AreaParent;
}

public struct SItemData
{
    public string ItemName;
    public string ItemSpriteName;
    public int StarLevel;
    public int HoldCount;
    /// <summary>
    /// Action&lt;object&gt; accepts any argument; a value-type argument is boxed on the call.
    /// </summary>
    public Action<object> ClickAction;
    public object ClickParam;
    public UIAtlas Atals;
}

public struct SUnlockInfo
{
    public string UnlockCond;
    public string ProgressTxt;
    public float ProgressNum;
    public string BuyButtonTxt;
}

public struct ScenarioInfo
{
    public bool IsPlaying;
    public int ScenarioId;
    public int MapId;
}

[Serializable]
public struct SpriteShowInfo
{
    [SerializeField]
    public int Level;
    [SerializeField]
    public UISprite[] Sprites;
    [SerializeField]
    public string ShowSpriteName;
    [SerializeField]
    public string HideSpriteName;
    [SerializeField]
    public bool IsOverfloowHide;
    [SerializeField]
    public bool MakePixelPerfect;
}

[Serializable]
public struct StyleTypePair
{
    public StyleType Style1;
    public StyleType Style2;
}

public struct SystemUnlockConditionStruct
{
    public bool IsUnlocked;
    public bool IsFirst;
}

[Serializable]
public struct TipsItemData
{
    public int SceneId;
    public string TipsData;
}

[Serializable]
public struct TreasureItemDataStruct
{
    public int id;
    public int BelongBoyfirendId;
    public string name;
    public string bgname;
    public string titleSprite;
    public string ItemDesSpriteName;
    public MotionData ItemMotionData;
    /// <summary>
    /// A default instance leaves both arrays null, so code that reads Length must check for null
    /// first.
    /// </summary>
    public int[] mItems;
    public string[] ModelsPart;
}
