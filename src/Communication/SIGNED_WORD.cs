/*
 * Overlays a signed 16-bit value with its two bytes; on little-endian hosts H is the high byte.
 */
using System;
using System.Runtime.InteropServices;

namespace Calderix.Communication
{
    [StructLayout(LayoutKind.Explicit)]
    struct SIGNED_WORD
    {
        [FieldOffset(0)]public Int16 Word;
        [FieldOffset(0)]public Byte L;
        [FieldOffset(1)]public Byte H;
    }
}
