/*
 * Loop property bits in a UInt32 flags enum: NONE is zero and each other member owns one bit from
 * 0 to 7, so properties combine with bitwise OR and are tested with HasFlag or a mask.
 */
using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    [Flags]
    internal enum CT_LOOP_PROP : UInt32
    {
        CT_LOOP_PROP_NONE = 0,
        CT_LOOP_PROP_EXACT = 1 << 0,
        CT_LOOP_PROP_DISCRET = 1 << 1,
        CT_LOOP_PROP_VERTEX = 1 << 2,
        CT_LOOP_PROP_EXTERNAL = 1 << 3,
        CT_LOOP_PROP_INTERNAL = 1 << 4,
        CT_LOOP_PROP_SEPARATION_U = 1 << 5,
        CT_LOOP_PROP_SEPARATION_V = 1 << 6,
        CT_LOOP_PROP_SEPARATION_UV = 1 << 7
    }
}
