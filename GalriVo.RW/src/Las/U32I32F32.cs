/*
 * Overlays uint, int and float on the same four bytes to reinterpret bits.
 */
using System.Runtime.InteropServices;

namespace GalriVo.RW.Las
{
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    internal struct U32I32F32
    {
        [FieldOffset(0)] public uint u32;
        [FieldOffset(0)] public int i32;
        [FieldOffset(0)] public float f32;
    }
}
