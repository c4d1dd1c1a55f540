/*
 * Opaque int wrapper that only code in this assembly can create or read.
 */
using System.Runtime;
namespace ProtoBuf
{
	public struct SubItemToken
	{
        internal SubItemToken(int value) { this.value = value; }
        internal readonly int value;
    }
}
