/*
 * Overlays a 32-bit unsigned value with its four bytes; on a little-endian host Byte0 is the least
 * significant.
 */
using System;
using System.Runtime.InteropServices;

namespace Calderix.Communication
{
    [StructLayout(LayoutKind.Explicit)]
    struct DWORD
    {
        [FieldOffset(0)]public UInt32 DWord;
        [FieldOffset(0)]public Byte Byte0;
        [FieldOffset(1)]public Byte Byte1;
        [FieldOffset(2)]public Byte Byte2;
        [FieldOffset(3)]public Byte Byte3;
    }
}
