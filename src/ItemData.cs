using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the item table. An item leans to one side of each of the five style pairs:
/// firstStyle and secondStyle are the main two (StyleType values), otherStyles the rest, and
/// styleGrades holds the grade of each in that order.
/// </summary>
[Serializable]
public class ItemData : iData
{
    public int id;
    public string name;
    public string icoName;
    public string atlasName;
    public ItemType type;
    public int level;
    public string tips;
    public int firstStyle;
    public int secondStyle;
    public List<StyleType> otherStyles = new List<StyleType>();
    public List<ItemScoreGrade> styleGrades = new List<ItemScoreGrade>();
    public int firstSpecialStyle;
    public int secondSpecialStyle;
    public int ExtraType;
    /// <summary>
    /// Which side the piece sits on (dress-up effect), and non-zero when it hides the legs.
    /// </summary>
    public EClothPart ClothPart;
    public int HideLeg;
    public ItemType effectPosition;
    public bool GiftDirectOpen;
    public bool isInCloset;
    public ItemSourceInfo[] SourceInfos = new ItemSourceInfo[0];

    [NonSerialized] public int index;
    [NonSerialized] public int SuitId;
    [NonSerialized] public bool isNewItem;

    public UIAtlas atlas
    {
        get { return AtlasHolder.GetAtlas(atlasName); }
    }

    /// <summary>
    /// How many the player holds.
    /// </summary>
    public int OnlineCount
    {
        get
        {
            Item item = GameMainController.Instance.GetPackageNetData.GetItemById(id);
            return item != null ? item.Count : 0;
        }
    }

    /// <summary>
    /// The five styles, main ones first.
    /// </summary>
    public List<StyleType> AllStyles
    {
        get
        {
            List<StyleType> styles = new List<StyleType>();
            styles.Add((StyleType)firstStyle);
            styles.Add((StyleType)secondStyle);
            styles.AddRange(otherStyles);
            return styles;
        }
    }
}

/// <summary>
/// Where an item comes from: the source system and the ids inside it (level id, mall id...).
/// </summary>
[Serializable]
public class ItemSourceInfo
{
    public int ItemId;
    public SourcePath SrcScene;
    public int[] InternalSrcIds = new int[0];
}
