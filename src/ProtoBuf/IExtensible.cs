/*
 * Protocol-buffer extension contracts: an object hands out its extension store, creating one if
 * asked. The store exposes append and query streams, each opened by a Begin call and closed by the
 * matching End call with the same stream.
 */
using System.IO;

namespace ProtoBuf
{
    public interface IExtensible
    {
        /// <summary>
        /// When createIfMissing is false, an object may have no store to return.
        /// </summary>
        IExtension GetExtensionObject(bool createIfMissing);
    }

    public interface IExtension
    {
        Stream BeginAppend();
        void EndAppend(Stream stream, bool commit);
        Stream BeginQuery();
        void EndQuery(Stream stream);
        int GetLength();
    }
}
