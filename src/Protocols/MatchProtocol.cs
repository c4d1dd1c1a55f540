/*
 * Bodies for the PK match flow: a push with try counts, choosing an opponent, starting a bout with
 * chosen equips, and the end-of-match statistics. The start reply returns per-style scores for
 * both sides, keyed by EItemNomarlStyle in two dictionaries of the same shape, plus a canSkip
 * flag. StatisticsEndPkNtf has no fields of its own and serves as the base for CompetitionDetails.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PkTimesUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int times;

        [ProtoMember(2)]
        public int buyTimes;
    }

    [ProtoContract]
    public class SelectOppoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class SelectOppoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public string opponent;

        [ProtoMember(3)]
        public List<int> equips = new List<int>();

        [ProtoMember(4)]
        public int grade;

        [ProtoMember(5)]
        public int percent;
    }

    [ProtoContract]
    public class StartPkReq : ProtoBody
    {
        /// <summary>
        /// The equip list goes out as a repeated int field. An empty list writes nothing and
        /// decodes back as the empty list from the initializer.
        /// </summary>
        [ProtoMember(1)]
        public List<int> equips = new List<int>();
    }

    [ProtoContract]
    public class StartPkRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public string opponent;

        [ProtoMember(3)]
        public Dictionary<EItemNomarlStyle, int> selfScores = new Dictionary<EItemNomarlStyle, int>();

        [ProtoMember(4)]
        public Dictionary<EItemNomarlStyle, int> opponentScores = new Dictionary<EItemNomarlStyle, int>();

        [ProtoMember(5)]
        public bool canSkip;
    }

    /// <summary>
    /// With ProtoInclude 100, a CompetitionDetails value travels under this type with its own
    /// fields nested at tag 100. A member added to this class must therefore not take tag 100.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(CompetitionDetails))]
    public class StatisticsEndPkNtf : ProtoBody
    {
    }
}
