/*
 * Bit flags for boundary conversion options; each member is a distinct power of two from 1 to 64,
 * so options combine with | and are tested by masking.
 */
using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    [Flags]
    internal enum CT_CONVERT_BOUNDARY_FLAGS
    {
        CT_CONVERT_BOUNDARY_UV_CURVE = 1,
        CT_CONVERT_BOUNDARY_3D_CURVE = 2,
        CT_CONVERT_BOUNDARY_SYNCHRONIZE_UV3D = 4,
        CT_CONVERT_BOUNDARY_SPLIT_PERIODICS = 8,
        CT_CONVERT_BOUNDARY_MERGE_PERIODICS = 16,
        CT_CONVERT_BOUNDARY_SPLIT_MULTI_DOMAIN_FACES = 32,
        CT_CONVERT_BOUNDARY_SPLIT_MULTI_DOMAIN_BODIES = 64
    }
}
