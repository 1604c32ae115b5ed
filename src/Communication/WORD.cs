/*
 * Unsigned counterpart of SIGNED_WORD; L and H are the low and high bytes on little-endian hosts.
 */
using System;
using System.Runtime.InteropServices;

namespace Calderix.Communication
{
    [StructLayout(LayoutKind.Explicit)]
    struct WORD
    {
        [FieldOffset(0)]public UInt16 Word;
        [FieldOffset(0)]public Byte L;
        [FieldOffset(1)]public Byte H;
    }
}
