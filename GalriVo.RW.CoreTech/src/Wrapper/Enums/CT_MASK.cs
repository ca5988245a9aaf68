/*
 * Single-bit masks in a UInt64 flags enum, one member per bit from bit 1 up to bit 56. No member
 * uses bit 0 or bits 57 to 63, so combining members by bitwise OR never sets those bits. Each
 * member's value is 2 raised to its shift count, e.g. CT_MASK_A is 1 << 10 = 1024.
 */
using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    [Flags]
    internal enum CT_MASK : UInt64
    {
        CT_MASK_1 = 1 << 1,
        CT_MASK_2 = 1 << 2,
        CT_MASK_3 = 1 << 3,
        CT_MASK_4 = 1 << 4,
        CT_MASK_5 = 1 << 5,
        CT_MASK_6 = 1 << 6,
        CT_MASK_7 = 1 << 7,
        CT_MASK_8 = 1 << 8,
        CT_MASK_9 = 1 << 9,
        CT_MASK_A = 1 << 10,
        CT_MASK_B = 1 << 11,
        CT_MASK_C = 1 << 12,
        CT_MASK_01 = 1 << 13,
        CT_MASK_02 = 1 << 14,
        CT_MASK_03 = 1 << 15,
        CT_MASK_04 = 1 << 16,
        CT_MASK_05 = 1 << 17,
        CT_MASK_06 = 1 << 18,
        CT_MASK_07 = 1 << 19,
        CT_MASK_08 = 1 << 20,
        CT_MASK_09 = 1 << 21,
        CT_MASK_0A = 1 << 22,
        CT_MASK_0B = 1 << 23,
        CT_MASK_0C = 1 << 24,
        CT_MASK_0D = 1 << 25,
        CT_MASK_0E = 1 << 26,
        CT_MASK_0F = 1 << 27,
        CT_MASK_001 = 1 << 28,
        CT_MASK_002 = 1 << 29,
        CT_MASK_003 = 1 << 30,
        /// <summary>
        /// From bit 31 on, the shift is done on a long. As an int, 1 &lt;&lt; 31 is negative and
        /// cannot convert to a UInt64 constant, and 1 &lt;&lt; 32 would keep only the low five bits
        /// of the count and give 1.
        /// </summary>
        CT_MASK_004 = 1L << 31,
        CT_MASK_005 = 1L << 32,
        CT_MASK_006 = 1L << 33,
        CT_MASK_007 = 1L << 34,
        CT_MASK_008 = 1L << 35,
        CT_MASK_009 = 1L << 36,
        CT_MASK_00A = 1L << 37,
        CT_MASK_00B = 1L << 38,
        CT_MASK_00C = 1L << 39,
        CT_MASK_00D = 1L << 40,
        CT_MASK_00E = 1L << 41,
        CT_MASK_00F = 1L << 42,
        CT_MASK_00G = 1L << 43,
        CT_MASK_00H = 1L << 44,
        CT_MASK_00I = 1L << 45,
        CT_MASK_00J = 1L << 46,
        CT_MASK_00K = 1L << 47,
        CT_MASK_00L = 1L << 48,
        CT_MASK_00M = 1L << 49,
        CT_MASK_00N = 1L << 50,
        CT_MASK_00O = 1L << 51,
        CT_MASK_0001 = 1L << 52,
        CT_MASK_0002 = 1L << 53,
        CT_MASK_0003 = 1L << 54,
        CT_MASK_0004 = 1L << 55,
        CT_MASK_00001 = 1L << 56
    }
}
