/*
 * Protocol-buffer serialization settings: integer encodings, implicit field inclusion, per-member
 * options, length-prefix styles, internal type codes, time-span scales and wire types.
 */
using System;

namespace ProtoBuf
{
    public enum DataFormat
    {
        Default = 0,
        /// <summary>
        /// ZigZag maps signed integers to unsigned ones so that small negative numbers stay short:
        /// -1 encodes as 1, 1 as 2, and -2 as 3.
        /// </summary>
        ZigZag = 1,
        TwosComplement = 2,
        FixedSize = 3,
        Group = 4,
    }

    public enum ImplicitFields
    {
        None = 0,
        AllPublic = 1,
        AllFields = 2,
    }

    /// <summary>
    /// Flags: each option is a separate power of two, so options combine with |. For example,
    /// Packed | Required is 3; None, at 0, means no option is set.
    /// </summary>
    [Flags]
    public enum MemberSerializationOptions
    {
        None = 0,
        Packed = 1,
        Required = 2,
        AsReference = 4,
        DynamicType = 8,
        OverwriteList = 16,
        AsReferenceHasValue = 32,
    }

    public enum PrefixStyle
    {
        None = 0,
        /// <summary>
        /// Base128 is a varint prefix; Fixed32 and Fixed32BigEndian both use four bytes, differing
        /// only in byte order.
        /// </summary>
        Base128 = 1,
        Fixed32 = 2,
        Fixed32BigEndian = 3,
    }

    /// <summary>
    /// Values up to 18 match System.TypeCode, for example Int32 9 and String 18. Codes from 100 up
    /// cover types that TypeCode has no entry for.
    /// </summary>
    internal enum ProtoTypeCode
    {
        Empty = 0,
        Unknown = 1,
        Boolean = 3,
        Char = 4,
        SByte = 5,
        Byte = 6,
        Int16 = 7,
        UInt16 = 8,
        Int32 = 9,
        UInt32 = 10,
        Int64 = 11,
        UInt64 = 12,
        Single = 13,
        Double = 14,
        Decimal = 15,
        DateTime = 16,
        String = 18,
        TimeSpan = 100,
        ByteArray = 101,
        Guid = 102,
        Uri = 103,
        Type = 104,
    }

    internal enum TimeSpanScale
    {
        Days = 0,
        Hours = 1,
        Minutes = 2,
        Seconds = 3,
        Milliseconds = 4,
        Ticks = 5,
        /// <summary>
        /// MinMax is 15, set apart from the unit scales 0–5.
        /// </summary>
        MinMax = 15,
    }

    /// <summary>
    /// Values 0–5 are the standard wire types, stored in a key's low three bits: field 1 as String
    /// gives (1 &lt;&lt; 3) | 2 = 10. None (-1) and SignedVariant (8) lie outside 0–7, so they
    /// cannot appear in a key as they are.
    /// </summary>
    public enum WireType
    {
        None = -1,
        Variant = 0,
        Fixed64 = 1,
        String = 2,
        StartGroup = 3,
        EndGroup = 4,
        Fixed32 = 5,
        SignedVariant = 8,
    }
}
