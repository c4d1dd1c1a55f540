/*
 * Handles ulong fields in the protobuf pipeline by forwarding to ProtoReader.ReadUInt64 and
 * ProtoWriter.WriteUInt64; the constructor ignores the model.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers { 
    sealed class UInt64Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(ulong);

        public UInt64Serializer(TypeModel model) { }
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }

        public Type ExpectedType { get { return expectedType; } }

        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt64();
        }

        public void Write(object value, ProtoWriter dest)
        {
            // A boxed long or a null value fails this unboxing cast at run time.
            ProtoWriter.WriteUInt64((ulong) value, dest);
        }
    }
}
