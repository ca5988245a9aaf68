/*
 * UInt32 option bits for kernel start-up: zero keeps the defaults, and bit 0 is the only option.
 */
using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    [Flags]
    internal enum CT_KERNEL_FLAGS: UInt32
    {
        CT_KERNEL_FLAGS_USE_DEFAULT = 0,
        CT_LOAD_KERNEL_ENABLE_MSG_CERR = 1 << 0
    }
}
