/*
 * Protobuf request message listing item positions to equip in one batch.
 */
using System.Collections.Generic;
using ProtoBuf;


namespace Protocols
{
    //批量穿装备
    [ProtoContract]
    public class ItemBatchEquipReq : ProtoBody
    {
        /// <summary>
        /// Starts as an empty list, not null.
        /// </summary>
        [ProtoMember(1)]public List<ItemPositon> items = new List<ItemPositon>();
        [ProtoMember(2)]public int type;
    }
}
