/*
 * Wraps a string serializer so that Uri values travel as their absolute text: Write passes
 * AbsoluteUri to the tail, and Read turns the tail's string back into a Uri.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers { 
    sealed class UriDecorator : ProtoDecoratorBase
    {
        private static readonly Type expectedType = typeof(Uri);

        public override Type ExpectedType { get { return expectedType; } }

        public UriDecorator(TypeModel model, IProtoSerializer tail) : base(tail) {}
        public override bool RequiresOldValue { get { return false; } }
        public override bool ReturnsValue { get { return true; } }
        public override void Write(object value, ProtoWriter dest)
        {
            Tail.Write(((Uri) value).AbsoluteUri, dest);
        }

        public override object Read(object value, ProtoReader source)
        {
            string s = (string)Tail.Read(null, source);
            // An empty string reads back as null rather than as a Uri, and a malformed non-empty
            // string makes the Uri constructor throw.
            return s.Length == 0 ? null : new Uri(s);
        }
    }
}
