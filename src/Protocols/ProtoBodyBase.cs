using System;
using System.IO;

namespace Protocols
{
    /// <summary>
    /// Base of every message body. It is no [ProtoContract] root: each body is a contract of its
    /// own, encoded through the functions the network layer registers.
    /// </summary>
    public class ProtoBody
    {
        public delegate void SerializeFunc(Stream stream, ProtoBody body);
        public delegate ProtoBody DeserializeFunc(Stream stream, Type bodyType);

        private static SerializeFunc s_Serialize;
        private static DeserializeFunc s_Deserialize;

        public static void RegisterSerializeFunc(SerializeFunc serialize, DeserializeFunc deserialize)
        {
            s_Serialize = serialize;
            s_Deserialize = deserialize;
        }

        public byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                s_Serialize(stream, this);
                return stream.ToArray();
            }
        }

        public static ProtoBody Deserialize(byte[] data, int offset, int count, Type bodyType)
        {
            using (MemoryStream stream = new MemoryStream(data, offset, count, false))
            {
                return s_Deserialize(stream, bodyType);
            }
        }
    }
}
