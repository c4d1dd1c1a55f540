/*
 * Protobuf serializer for ushort; Read ignores the incoming value and returns the decoded number,
 * so it needs no old value and hands back the result.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{

    internal class UInt16Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(ushort);

        public UInt16Serializer(TypeModel model) {}
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }

        public virtual Type ExpectedType { get { return expectedType; } }

        public virtual object Read(object value, ProtoReader source)
        {
            return source.ReadUInt16();
        }

        public virtual void Write(object value, ProtoWriter dest)
        {
            // The unboxing cast needs a boxed ushort, and any other boxed type throws.
            ProtoWriter.WriteUInt16((ushort) value, dest);
        }
    }
}
