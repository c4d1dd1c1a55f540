/*
 * Handles uint fields in the protobuf pipeline by forwarding to ProtoReader.ReadUInt32 and
 * ProtoWriter.WriteUInt32; the constructor ignores the model.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers { 
    sealed class UInt32Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(uint);

        public UInt32Serializer(TypeModel model) {}
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }

        public Type ExpectedType { get { return expectedType; } }

        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt32();
        }

        public void Write(object value, ProtoWriter dest)
        {
            // A boxed int or a null value fails this cast at run time.
            ProtoWriter.WriteUInt32((uint) value, dest);
        }
    }
}
