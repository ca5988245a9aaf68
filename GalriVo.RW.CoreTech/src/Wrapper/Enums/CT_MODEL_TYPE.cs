/*
 * Three model kinds as the bits 1, 2 and 4; AS_IS is their union, 7.
 */
using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    [Flags]
    internal enum CT_MODEL_TYPE
    {
        HISTORY = 1,
        EXACT = 2,
        VISU = 4,
        AS_IS = 1 | 2 | 4
    }
}
