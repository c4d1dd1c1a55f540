/*
 * Turns server responses into client-side item and scoring data. An Item takes its id, count,
 * update time and dress effects from a GridItem and looks up its static ItemData in ItemDB.
 * DressEffects groups an effect id, level and position. GradeInfos unpacks three kinds of score
 * response into a total, a grade, per-attribute or per-part scores and rewards. Items and
 * DressEffects are protobuf contracts keyed by member numbers.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using ProtoBuf;
using Protocols;
using UnityEngine;

/// <summary>
/// 物品信息。数据库添加未知字段必须publice让其具有可序列化能力
/// </summary>
[ProtoContract]
public class Item
{
    public Item() { }

    [ProtoMember(1)]
    public virtual int Id { get; set; }

    [ProtoMember(2)]
    public virtual int Count { get; set; }

    [ProtoMember(3)]
    public virtual DateTime UpdateTime { get; set; }

    [ProtoMember(4)]
    public DressEffects EffectData { get; set; }

    /// <summary>
    /// Backing field for ItemData; stays null until the first read or an explicit set.
    /// </summary>
    private ItemData itemData;
    public ItemType ItemType { get; set; }

    [XmlIgnore]
    public ItemData ItemData
    {
        // Looks the item up by Id on first access and caches it, so Id must be set before the
        // first read. A null result is not cached, so later reads query ItemDB again.
        get
        {
            if (itemData == null)
            {
                itemData = ItemDB.Instance.GetItemById(this.Id);
            }
            return itemData;
        }
        set
        {
            itemData = value;
        }
    }

    /// <summary>
    /// Fills this item from a grid entry. Id is assigned first because the ItemDB lookup below
    /// depends on it.
    /// </summary>
    public void Serialize(GridItem item)
    {
        this.Id = item.ItemId;
        this.Count = item.Count;
        this.UpdateTime = item.UpdateTime;
        this.EffectData = DressEffects.CreateDressEffects(item.EffectsId,item.EffectsLevel,item.EffectsPosition);
        // Sets ItemData explicitly, replacing any value cached for an earlier Id.
        this.ItemData = ItemDB.Instance.GetItemById(this.Id);
        // If ItemDB has no entry for this id, ItemType keeps its previous value.
        if (this.ItemData != null)
        {
            this.ItemType = this.ItemData.type;
        }      
    }
}

[ProtoContract]
public class DressEffects
{
    [ProtoMember(1)]
    public int Id;
    [ProtoMember(2)]
    public int Level;
    [ProtoMember(3)]
    public int Position;

    public DressEffects()
    {

    }

    public DressEffects(int id,int level,int position)
    {
        Id = id;
        Level = level;
        Position = position;
    }

    public static DressEffects CreateDressEffects(int id,int level,int position)
    {
        DressEffects effect = new DressEffects(id, level, position);
        return effect;
    }
}


public class GradeInfos
{
    public int Score { get; private set; }
    public int RankType { get; private set; }
    public string[] partDes = new string[] { "脚部", "身体", "配饰", "头部" };
    public int[] PartScores { get; private set; }
    public int AllScore { get; private set; }
    public List<int> AttrScores = new List<int>();
    public List<EItemNomarlStyle> AttrDes = new List<EItemNomarlStyle>();

    public Dictionary<int, int> AdditionScores = new Dictionary<int, int>();
    public int CandyCount = 0;
    public ScoreGrade Grade { get; private set; }

    public List<RewardItem> Rewards;
    public int Ranking { get; private set; }
    public int AwardGold { get; private set; }
    public int AwardExp { get; private set; }
    public int[] AwardItemIds { get; private set; }
    public float Intimacy { get; private set; }
    public Protocols.State NextLevelState { get; private set; }
    /// <summary>
    /// Copies a score result into this object. A null response leaves everything unchanged.
    /// rsp.Scores must hold an All entry.
    /// </summary>
    public void Serialized(CalculateScoreRsp rsp)
    {
        if (rsp != null)
        {
            this.Score = rsp.Scores[EItemNomarlStyle.All];
            this.Grade = rsp.Grade;
            this.Ranking = rsp.Ranking;
            this.AwardGold = rsp.Gold;
            this.AwardExp = rsp.Exp;
            this.RankType = rsp.Ranking;
            this.AwardItemIds = rsp.Rewards.ToArray();
            this.AdditionScores = rsp.Addition;
            this.CandyCount = rsp.CandyCount;
            // AttrScores and AttrDes are parallel lists, one entry per non-All score in the order
            // the map yields them. They are appended to and never cleared, so a second call adds
            // to the entries from the first.
            foreach (var scoreObj in rsp.Scores)
            {
                if (scoreObj.Key != EItemNomarlStyle.All)
                {
                    AttrScores.Add(scoreObj.Value);
                    AttrDes.Add(scoreObj.Key);
                }
                else
                {
                    AllScore = scoreObj.Value;
                }
            }
        }
    }

    /// <summary>
    /// Unlike the overload above, this one only copies the total, the grade, the reward list and
    /// the attribute scores.
    /// </summary>
    public void Serialize(GuildPassLevelRsp passLevelRsp)
    {
        if (passLevelRsp != null)
        {
            this.Score = passLevelRsp.Scores[EItemNomarlStyle.All];
            this.Grade = passLevelRsp.Grade;
            this.Rewards = passLevelRsp.Rewards;
            foreach (var scoreObj in passLevelRsp.Scores)
            {
                if (scoreObj.Key != EItemNomarlStyle.All)
                {
                    AttrScores.Add(scoreObj.Value);
                    AttrDes.Add(scoreObj.Key);
                }
            }
        }
    }
    public void Serialize(GetEquipsScoreRsp rsp)
    {
        if (rsp != null)
        {
            // Index 0 is read as the total and indexes 1 to 5 become PartScores, so rsp.Scores
            // needs at least six entries.
            this.Score = rsp.Scores[0];
            this.PartScores = new int[] { rsp.Scores[1], rsp.Scores[2], rsp.Scores[3], rsp.Scores[4], rsp.Scores[5] };
            this.Grade = rsp.Grade;
        }
    }

}
