/*
 * Protobuf message carrying a package's item list, extending the versioned base message.
 */
using System;using System.Collections;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    //物品列表
    [ProtoContract]
    public class PackageInfo : VersionDataInfo
    {
        /// <summary>
        /// Serialized under tag 1; starts empty.
        /// </summary>
        [ProtoMember(1)] public List<GridItem> items = new List<GridItem>();
    }
}
