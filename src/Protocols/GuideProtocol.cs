/*
 * Declares protobuf-net messages for novice guides and system states: fetching every guide state,
 * updating one guide's progress, recording a step, completion and reward, and querying or being
 * told which systems are on. UpdateGuideProcessRsp embeds a whole UpdateGuideProcessReq next to
 * its error.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GuideInfoReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GuideInfoRsp : ProtoBody
    {
        /// <summary>
        /// states is keyed by the NoviceSystem enum, one entry per key, and starts empty.
        /// </summary>
        [ProtoMember(1)]
        public Dictionary<NoviceSystem, NoviceNetData> states = new Dictionary<NoviceSystem, NoviceNetData>();
    }

    [ProtoContract]
    public class UpdateGuideProcessReq : ProtoBody
    {
        [ProtoMember(1)]
        public NoviceSystem type;

        [ProtoMember(2)]
        public int guideId;

        [ProtoMember(3)]
        public bool IsComplete;
    }

    [ProtoContract]
    public class UpdateGuideProcessRsp : ProtoBody
    {
        /// <summary>
        /// req is null after decoding when the sender omits it.
        /// </summary>
        [ProtoMember(1)]
        public UpdateGuideProcessReq req;

        [ProtoMember(2)]
        public Error.ErrorID error;
    }

    [ProtoContract]
    public class RecordNoviceStepReq : ProtoBody
    {
        [ProtoMember(1)]
        public int StepId;
    }

    [ProtoContract]
    public class NoviceGuideCompleteNtf : ProtoBody
    {
    }

    [ProtoContract]
    public class GetGuideRewardReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetGuideRewardRsp : ProtoBody
    {
    }

    [ProtoContract]
    public class GetNoviceSystemStateReq : ProtoBody
    {
    }

    [ProtoContract]
    public class GetNoviceSystemStateRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID ErrCode;

        /// <summary>
        /// A system missing from SystemStates differs from one mapped to false; both cases survive
        /// decoding.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<ESystemType, bool> SystemStates = new Dictionary<ESystemType, bool>();
    }

    [ProtoContract]
    public class NoviceSystemStateUpdateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ESystemType SystemType;

        [ProtoMember(2)]
        public bool State;
    }

    [ProtoContract]
    public class SelectAnswerReq : ProtoBody
    {
    }

    [ProtoContract]
    public class UpdateIntroductionReq : ProtoBody
    {
    }
}
