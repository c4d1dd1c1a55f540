using System;
using System.IO;

namespace Protocols
{
    /// <summary>
    /// One message: its ProtoID and body. On the wire a frame is the 4-byte big-endian length of
    /// what follows, the 2-byte big-endian ProtoID number, then the protobuf body.
    /// </summary>
    public class Protocol
    {
        private ProtoID id;
        private ProtoBody body;
        private int bodySize = -1;

        public Protocol(ProtoBody body) : this(ProtoID.GetProtoIDByBody(body), body)
        {
        }

        public Protocol(ProtoID id, ProtoBody body)
        {
            this.id = id;
            this.body = body;
        }

        public ProtoID GetID()
        {
            return id;
        }

        public ProtoBody GetBody()
        {
            return body;
        }

        public int GetBodySize()
        {
            if (bodySize < 0)
            {
                bodySize = body != null ? body.Serialize().Length : 0;
            }
            return bodySize;
        }

        public byte[] ToBytes()
        {
            byte[] data = body != null ? body.Serialize() : new byte[0];
            bodySize = data.Length;
            int length = data.Length + 2;
            ushort number = id;
            byte[] frame = new byte[4 + length];
            frame[0] = (byte)(length >> 24);
            frame[1] = (byte)(length >> 16);
            frame[2] = (byte)(length >> 8);
            frame[3] = (byte)length;
            frame[4] = (byte)(number >> 8);
            frame[5] = (byte)number;
            Buffer.BlockCopy(data, 0, frame, 6, data.Length);
            return frame;
        }

        public void Write(Stream stream)
        {
            byte[] frame = ToBytes();
            stream.Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// Blocks until one whole frame is read. A stream that ends before the first byte gives
        /// null; one that ends inside a frame throws EndOfStreamException. A number the ProtoID
        /// table doesn't know gives CMD_STATIC_NULL with no body.
        /// </summary>
        public static Protocol Read(Stream stream)
        {
            byte[] head = new byte[4];
            if (!ReadFully(stream, head, true))
            {
                return null;
            }
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (length < 2)
            {
                throw new InvalidDataException("Frame length " + length);
            }
            byte[] data = new byte[length];
            ReadFully(stream, data, false);
            ProtoID id = (ushort)((data[0] << 8) | data[1]);
            ProtoBody body = null;
            if (id != ProtoID.CMD_STATIC_NULL)
            {
                body = ProtoBody.Deserialize(data, 2, length - 2, id.BodyType);
            }
            Protocol proto = new Protocol(id, body);
            proto.bodySize = length - 2;
            return proto;
        }

        private static bool ReadFully(Stream stream, byte[] buffer, bool endAllowed)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0)
                {
                    if (read == 0 && endAllowed)
                    {
                        return false;
                    }
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return true;
        }
    }
}
