/*
 * Declares protobuf-net messages for dressing levels: entering one, scoring the outfit, equipping
 * the best score, listing custom suits, buying dress tips and buying expanded values. Each class
 * derives from ProtoBody; several, such as CalculateScoreReq and CloseLevelUnlockEffectsReq, carry
 * no fields.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EnterLevelReq : ProtoBody
    {
        [ProtoMember(1)] public int levelId;
    }

    [ProtoContract]
    public class EnterLevelRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID errCode;
    }

    [ProtoContract]
    public class CalculateScoreReq : ProtoBody
    {
    }

    [ProtoContract]
    public class CalculateScoreRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID ErrCode;
        [ProtoMember(2)] public ScoreGrade Grade;
        /// <summary>
        /// Scores maps each EItemNomarlStyle value to an int and Addition maps int to int; both
        /// start empty, and protobuf-net sends them as repeated key/value pairs, one per key.
        /// </summary>
        [ProtoMember(3)] public Dictionary<EItemNomarlStyle, int> Scores = new Dictionary<EItemNomarlStyle, int>();
        [ProtoMember(4)] public Dictionary<int, int> Addition = new Dictionary<int, int>();
        [ProtoMember(5)] public int Ranking;
        [ProtoMember(6)] public int Gold;
        [ProtoMember(7)] public int Exp;
        [ProtoMember(8)] public int CandyCount;
        /// <summary>
        /// Rewards is a list of ints, empty by default.
        /// </summary>
        [ProtoMember(9)] public List<int> Rewards = new List<int>();
    }

    [ProtoContract]
    public class EquipBestScoreReq : ProtoBody
    {
    }

    [ProtoContract]
    public class EquipBestScoreRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class CustomSuitListReq : ProtoBody
    {
    }

    [ProtoContract]
    public class CustomSuitListRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID ErrCode;
        [ProtoMember(2)] public Dictionary<int, CustomSuit> suits = new Dictionary<int, CustomSuit>();
    }

    // 搭配提示
    [ProtoContract]
    public class DressTipsInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class DressTipsInfoRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class BuyDressTipsReq : ProtoBody
    {
        [ProtoMember(1)] public EDressTipsType tipsType;
    }

    [ProtoContract]
    public class BuyDressTipsRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID errCode;
        /// <summary>
        /// The response carries tipsType at tag 2 as well as the error, the same field the request
        /// sends at tag 1.
        /// </summary>
        [ProtoMember(2)] public EDressTipsType tipsType;
    }

    [ProtoContract]
    public class ExpandValuePurchaseReq : ProtoBody
    {
        [ProtoMember(1)] public int PurchasePurpose;
        /// <summary>
        /// Nothing in the contract bounds PurchaseAmount; 0 and an omitted field decode alike.
        /// </summary>
        [ProtoMember(2)] public int PurchaseAmount;
    }

    [ProtoContract]
    public class ExpandValuePurchaseRsp : ProtoBody
    {
        [ProtoMember(1)] public Error.ErrorID errState;
        [ProtoMember(2)] public int AddedAmount;
    }

    [ProtoContract]
    public class CloseLevelUnlockEffectsReq : ProtoBody
    {
    }
}
