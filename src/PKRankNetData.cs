/*
 * Net data subclass stored by NetDataManager under the PKRank type.
 */
using UnityEngine;
using Protocols;

public class PKRankNetData : NetDataBase
{
    public override void SerializerNetData(VersionProto info)
    {
        
    }
}
