using ProtoBuf;

namespace Protocols
{
	/// <summary>
	/// Field tags 1 to 3 identify members on the wire; renumbering breaks existing data.
	/// </summary>
	[ProtoContract]
    public struct TreasureBoxGoods
	{
        /// <summary>
        ///  id c or id d
        /// </summary>
        [ProtoMember(1)]
        public int Id;

        /// <summary>
        /// TreasureTokenType has no zero member, so a default struct holds an unnamed token type.
        /// </summary>
        [ProtoMember(2)]
        public TreasureTokenType TokenType;

        [ProtoMember(3)]
        public int Cost;
    }
	
}
