/*
 * Internal serializer contracts. A serializer writes and reads one expected type, and its Read
 * method takes the current value along with the reader. Two flags describe how Read treats that
 * incoming value and its return value. Type-level serializers add instance creation and lifecycle
 * callbacks, and a proxy exposes an inner serializer.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    internal interface IProtoSerializer
    {
        Type ExpectedType { get; }
        void Write(object value, ProtoWriter dest);
        object Read(object value, ProtoReader source);
        bool RequiresOldValue { get; }
        bool ReturnsValue { get; }
    }

    internal interface IProtoTypeSerializer : IProtoSerializer
    {
        /// <summary>
        /// Checks whether a callback of the given kind exists, so Callback can be skipped when
        /// there is none.
        /// </summary>
        bool HasCallbacks(TypeModel.CallbackType callbackType);
        bool CanCreateInstance();
        object CreateInstance(ProtoReader source);
        void Callback(object value, TypeModel.CallbackType callbackType, SerializationContext context);
    }

    internal interface ISerializerProxy
    {
        IProtoSerializer Serializer { get; }
    }
}
